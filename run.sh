#!/usr/bin/env bash
# 构建并启动后台管理系统，或运行测试。
#   bash run.sh start   构建，启动数据库替身、邮件接收、fastcgi-mono-server4 与 nginx，Ctrl-C 全部停止
#   bash run.sh test    构建，在新的临时数据库上启动同样的服务，运行 tests/ 下的测试，最后打印 "N passed, N failed"
# 设置（环境变量）：PORT 网站端口（默认 8080），FCGI_PORT（默认 9000），DATA_DIR 数据库目录（start 默认 data/）
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
cd "$here"
mode=${1:-start}
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
DB_PORT=14330        # Web.config 的 ConnectionString 指向此端口
TEST_DB_PORT=14331   # tests 的 App.config 指向此端口
MAIL_PORT=2525       # Web.config 的 system.net/mailSettings 指向此端口
ROOT="$here/004_RenrorelUIManager/src"
RUN=$(mktemp -d /tmp/branovo-run.XXXXXX)
pids=()

stop_all() {
  for p in "${pids[@]:-}"; do [ -n "$p" ] && kill "$p" 2>/dev/null || true; done
  wait 2>/dev/null || true
}
trap stop_all EXIT
trap 'exit 130' INT TERM

wait_port() { # 等待端口可以连接
  for _ in $(seq 1 200); do
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    sleep 0.2
  done
  echo "run.sh: nothing listens on port $1; logs in $RUN" >&2; exit 1
}

start_db() { # 端口 数据库文件
  mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe "$1" "$2" \
    003_BranovoDataModel/sql/schema.sql 003_BranovoDataModel/sql/data.sql > "$RUN/sqlserver-$1.log" 2>&1 &
  pids+=($!); wait_port "$1"
}

[ -d node_modules/jquery ] || npm install --no-audit --no-fund --silent
dotnet build Branovo.slnx -nologo -v q -clp:ErrorsOnly

if [ "$mode" = test ]; then DATA_DIR=$RUN; else DATA_DIR=${DATA_DIR:-$here/data}; fi
mkdir -p "$DATA_DIR"
start_db "$DB_PORT" "$DATA_DIR/branovo.db"
python3 -u -m smtpd -n -c DebuggingServer "127.0.0.1:$MAIL_PORT" > "$RUN/mail.log" 2>&1 &
pids+=($!); wait_port "$MAIL_PORT"
fastcgi-mono-server4 "/applications=/:$ROOT" "/socket=tcp:127.0.0.1:$FCGI_PORT" > "$RUN/fastcgi.log" 2>&1 &
pids+=($!); wait_port "$FCGI_PORT"
sed -e "s#@PORT@#$PORT#g" -e "s#@FCGI_PORT@#$FCGI_PORT#g" -e "s#@ROOT@#$ROOT#g" -e "s#@RUN@#$RUN#g" \
    -e "s#@HERE@#$here#g" conf/nginx.conf > "$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -p "$RUN" > "$RUN/nginx.log" 2>&1 &
pids+=($!); wait_port "$PORT"

if [ "$mode" != test ]; then
  echo "后台管理: http://127.0.0.1:$PORT/Default.aspx  (webmaster / 123456)  logs: $RUN  Ctrl-C stops"
  wait
  exit 0
fi

start_db "$TEST_DB_PORT" "$RUN/test.db"
runner=$(ls "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
BASE_URL="http://127.0.0.1:$PORT/" MAIL_LOG="$RUN/mail.log" \
  mono "$runner" tests/Branovo.Tests/bin/Debug/net48/Branovo.Tests.dll -noshadow -parallel none -xml "$RUN/results.xml"
rc=$?
set -e
[ -f "$RUN/results.xml" ] || { echo "run.sh: no test results (runner exit $rc)"; exit 1; }
passed=$(grep -o 'passed="[0-9]*"' "$RUN/results.xml" | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' "$RUN/results.xml" | head -1 | grep -o '[0-9]*')
echo "$passed passed, $failed failed"
[ "$rc" = 0 ] && [ "$failed" = 0 ] && [ "$passed" -gt 0 ]
