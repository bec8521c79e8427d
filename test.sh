#!/bin/bash
# 构建并运行测试：接上串口线和模块替身（需要root），在Xvfb下用dotnet test（经Mono）运行。
cd "$(dirname "$0")" || exit 1
dotnet build ModuleSensor.sln -nologo -v q || exit 1
. stubs/line.sh
line_start || exit 1
trap line_stop EXIT
MONO_IOMAP=all LD_PRELOAD="$MODEMLINES_SO" xvfb-run -a dotnet test tests/ModuleSensor.Tests --no-build "$@"
