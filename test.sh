#!/bin/bash
# The job's test: the built ConsoleApp1 against the LINE Notify stand-in in stubs/.
cd "$(dirname "$0")"
out=test-out port=$((20000 + RANDOM % 10000)) passed=0 failed=0
dotnet build src/console/ConsoleApp1 -o $out/app && dotnet build stubs/LineNotify.cs -o $out/stub || exit 1
dotnet $out/stub/LineNotify.dll secret $port > $out/stub.log &
stub=$!
trap 'kill $stub' EXIT
for i in $(seq 60); do grep -q listening $out/stub.log && break; sleep 0.5; done
send() {
  echo "<configuration><appSettings><add key=\"token\" value=\"$1\" /><add key=\"apiUrl\" value=\"http://127.0.0.1:$port/api/notify\" /></appSettings></configuration>" > $out/app/ConsoleApp1.dll.config
  [ "$(dotnet $out/app/ConsoleApp1.dll "$2")" = "$3" ]
}
result() { if [ $? = 0 ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1"; fi; }
send secret "Hello test" "Message sent successfully!" && grep -qx "Hello test" $out/stub.log
result "right token: sent, and the stand-in got the message"
send wrong "Hello test" "Message sending failed!"
result "wrong token: failed"
echo "$passed passed, $failed failed"
[ $failed = 0 ]
