#!/bin/bash
# End-to-end test of ConsoleTerm; a socat pty pair plays the serial device.
[ "$1" ] || exec unshare -m bash "$0" ns
cd "$(dirname "$0")"
dotnet build src/ConsoleTerm -v q -nologo || exit 1
t=/sys/class/tty d=bin/t passed=0 failed=0
mount -t tmpfs none $t && mkdir -p $t/ttyV0/device/tty $d && rm -f $d/*
poll(){ for i in {1..50}; do eval "$1" && return; sleep .2; done; false; }
check(){ poll "$2" && passed=$((passed+1)) || { failed=$((failed+1)); echo "FAIL: $1"; }; }
socat pty,raw,echo=0,link=/dev/ttyV0 pty,raw,echo=0,link=$d/V1 & s=$!
poll '[ -e /dev/ttyV0 -a -e $d/V1 ]'
cat $d/V1 > $d/got & k=$!
mkfifo $d/in
src/ConsoleTerm/bin/Debug/net10.0/ConsoleTerm < $d/in > $d/out & p=$!
exec 3> $d/in
printf '/dev/ttyV0\n9600\nhi\r\n' >&3
check list 'sed "/Enter the device/q" $d/out | grep -qx /dev/ttyV0'
check open 'grep -q "/dev/ttyV0 has been opened." $d/out'
check send 'printf "hi\n" | cmp -s - $d/got'
echo from device > $d/V1
check receive 'grep -q "from device" $d/out'
kill $p $k $s; wait
echo "$passed passed, $failed failed"
[ $failed = 0 ]
