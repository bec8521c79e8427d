#!/bin/bash
# 启动程序：构建（增量），接上串口线和模块替身（stubs/），在Mono下运行ModuleSensor；程序退出时结束替身。
# 需要root（在/dev下建串口链接）。MODULESENSOR_PORT可指定别的链接名，MODULESENSOR_MODULES为模块个数。
cd "$(dirname "$0")" || exit 1
dotnet build ModuleSensor.sln -nologo -v q || exit 1
. stubs/line.sh
line_start || exit 1
trap line_stop EXIT
cd ModuleSensor/bin/Debug/net48
PATH="$STUBS_DIR:$PATH" MONO_IOMAP=all LD_PRELOAD="$MODEMLINES_SO" mono ModuleSensor.exe "$@"
