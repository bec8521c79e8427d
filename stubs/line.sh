# 替身（stand-in）：串口线。由run.sh和test.sh用 . stubs/line.sh 载入。
# line_start：编译modemlines.so（调制解调器控制线替身），用socat建一个伪终端，一端链接到$MODULESENSOR_PORT
# （默认/dev/ttyUSB0，Mono的SerialPort.GetPortNames会列出/dev/ttyUSB*；在/dev下建链接需要root），
# 另一端接模块替身SensorModule.exe的标准输入输出。line_stop：结束socat和模块。
STUBS_DIR=$(cd "$(dirname "${BASH_SOURCE:-$0}")" 2>/dev/null && pwd)
[ -f "$STUBS_DIR/modemlines.c" ] || STUBS_DIR=$(pwd)/stubs
MODULESENSOR_PORT=${MODULESENSOR_PORT:-/dev/ttyUSB0}
export MODEMLINES_SO="$STUBS_DIR/modemlines.so"

line_start() {
    if [ ! -f "$MODEMLINES_SO" ] || [ "$STUBS_DIR/modemlines.c" -nt "$MODEMLINES_SO" ]; then
        gcc -shared -fPIC -o "$MODEMLINES_SO" "$STUBS_DIR/modemlines.c" -ldl || return 1
    fi
    socat pty,raw,echo=0,link="$MODULESENSOR_PORT" \
        EXEC:"mono $STUBS_DIR/SensorModule/bin/Debug/net48/SensorModule.exe ${MODULESENSOR_MODULES:-3}" &
    LINE_PID=$!
    for i in $(seq 50); do [ -e "$MODULESENSOR_PORT" ] && return 0; sleep 0.1; done
    echo "line.sh: $MODULESENSOR_PORT did not appear" >&2
    return 1
}

line_stop() {
    [ -n "$LINE_PID" ] && kill "$LINE_PID" 2>/dev/null
    LINE_PID=
}
