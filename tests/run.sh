#!/usr/bin/env bash
# Builds CaltaLin, then starts it as the README does on a registry made in a temporary folder.
cd "$(dirname "$0")/.." && dotnet build -v q -nologo || exit 1
export MONO_REGISTRY_PATH=$(mktemp -d) MONO_IOMAP=all
key=$MONO_REGISTRY_PATH/LocalMachine/system/currentcontrolset/services/zalbelixperipherals
passed=0 failed=0
check() { if eval "$2"; then passed=$((passed+1)); else failed=$((failed+1)); echo "FAIL: $1"; fi; }
run() { mono bin/Debug/net48/CaltaLin.exe; }
mkdir -p $key
echo '<values><value name="ImagePath" type="string">C:\Program Files\Zalbe Lix\svc.exe</value></values>' > $key/values.xml
run
check "unquoted path is quoted" 'grep -qF ">&quot;C:\Program Files\Zalbe Lix\svc.exe&quot;<" $key/values.xml'
cp $key/values.xml $MONO_REGISTRY_PATH/once
run
check "quoted path is unchanged" 'cmp -s $key/values.xml $MONO_REGISTRY_PATH/once'
echo '<values><value name="ImagePath" type="string">C:\Program Files\Zalbe Lix\svc.exe -k run</value></values>' > $key/values.xml
run
check "arguments stay outside the quotes" 'grep -qF ">&quot;C:\Program Files\Zalbe Lix\svc.exe&quot; -k run<" $key/values.xml'
rm -r $MONO_REGISTRY_PATH/LocalMachine
# A first failing run makes sure the log exists, so a log that is overwritten would not grow.
run
before=$(stat -c %s /CaltaLin.log)
run
check "missing key is appended to the log" 'tail -c +$((before+1)) /CaltaLin.log | grep -qF "Exception in modifying ZalbeLixPeripherals Image Path:"'
echo "$passed passed, $failed failed"
[ $failed = 0 ]
