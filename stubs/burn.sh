# Part of the programmer stand-ins (ST-LINK_CLI.exe, ipecmd.exe): `burn FILE` fails when the hex
# file is missing; otherwise each simulated device (PRITENO_DEVICES, see SerialPort.cs) of the
# file's family gets the file's name as its firmware version and loses the settings a burn erases
# (all but port, product, firmware and the sensor's *.lower values).
burn() {
    [ -f "$1" ] || { echo "Unable to open file: $1"; return 1; }
    version=$(basename "$1" .hex)
    family=$(echo "$version" | sed 's/^[^-]*-\([0-9]*\)_.*/\1/')
    echo "Programming $1"
    echo "$PRITENO_DEVICES" | tr ':' '\n' | while read -r device; do
        if [ -f "$device" ] && grep -q "^firmware=.*$family" "$device"; then
            sed -i -e "s/^firmware=.*/firmware=$version/" -e '/^\(port\|product\|firmware\|[a-z.]*\.lower\)=/!d' "$device"
        fi
    done
}
