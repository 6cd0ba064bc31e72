#!/usr/bin/env bash
# End-to-end test of ReportPoints/MemberPointDetail.aspx: builds, serves a copy of src/ the way
# start.sh does, against a database of its own (memberpoint_test, from db/schema.sql and
# tests/fixture.sql), and checks the page with curl. Needs MariaDB running and root's login to it.
set -u
cd "$(dirname "$0")/.."
dotnet build -nologo -v q || exit 1
db=memberpoint_test
mysql -e "DROP DATABASE IF EXISTS $db; CREATE DATABASE $db CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'memberpoint'@'localhost' IDENTIFIED BY 'memberpoint';
  GRANT ALL ON $db.* TO 'memberpoint'@'localhost';" || exit 1
mysql "$db" < db/schema.sql && mysql "$db" < tests/fixture.sql || exit 1

passed=0 failed=0 site=$(mktemp -d)
serve() { # $1: the database port that the served copy's web.config names, $2: the page's port
  rm -rf "$site/src"; cp -r src "$site/src"
  sed -i "s/Database=memberpoint;/Database=$db;/; s/Port=3306;/Port=$1;/" "$site/src/web.config"
  SITE=$site/src PORT=$2 FCGI_PORT=$(($2 + 1000)) setsid ./start.sh > "$site/server.log" 2>&1 &
  server=$! url=http://127.0.0.1:$2/ReportPoints/MemberPointDetail.aspx
  for _ in $(seq 120); do curl -sf -o /dev/null "$url" && return; sleep 1; done
  cat "$site/server.log"
}
stop() { kill -- -"$server"; wait "$server" 2>/dev/null; }
get() { # $1: the query string
  page=$(curl -s -m 120 -w 'HTTP %{http_code}' "$url$1")
}
check() { # $1: what is checked, $2: the text the page must hold
  if grep -qF -- "$2" <<< "$page"; then passed=$((passed + 1))
  else failed=$((failed + 1)); echo "FAIL: $1: no '$2' in the page"; fi
}
headeronly='<th>Total Point</th></tr></tr></table>'
noerror='<span id="lbErrorMessage"></span>'

serve 3306 18080
# The job: two product lines, a voucher line and a payment line of one transaction.
get '?TransactionID=100&ComputerID=2&ShopID=1'
check 'answers' 'HTTP 200'
check 'title' '<h2 id="headerT">Member Point Detail</h2>'
check 'labels' '>Receipt No.</span>'
check 'table headings' '<th>No.</th><th>Code</th><th>Name</th><th>Description</th><th>Point per Unit</th><th>Amount</th><th>Total Point</th>'
check 'receipt number' '<span id="lbdata00">RP1601/000012</span>'
check 'member name' '<span id="lbdata01">Somchai  Jaidee</span>'
check 'date' '<span id="lbdata02">29 January 2016</span>'
check 'product line, encoded' '<td align="center">P011</td><td>Mug &lt;big&gt;</td><td>Front desk</td><td align="right">50.00</td><td align="center">2</td><td align="right">100.00</td></tr>'
check 'product line' '<td align="center">P012</td><td>Pen</td><td>Front desk</td><td align="right">10.50</td><td align="center">3</td><td align="right">31.50</td></tr>'
check 'voucher line' '<td align="center">V0001</td><td>Gift Voucher</td><td>Front desk</td><td align="right">200.00</td><td align="center">1</td><td align="right">200.00</td></tr>'
check 'payment line' '<td align="center">C01</td><td>Cash</td><td>Front desk</td><td align="right">0.00</td><td align="center">2</td><td align="right">40.00</td></tr>'
check 'totals' '<td colspan="5" class="sum" align="right">Total</td><td class="sum" align="center">8</td><td class="sum" align="right">371.50</td></tr>'
check 'no error' "$noerror"

# The id rules: a missing or non-numeric id matches nothing.
for query in '' '?TransactionID=100%20OR%201=1&ComputerID=2&ShopID=1'; do
  get "$query"
  check "header row alone for '$query'" "$headeronly"
  check "no error for '$query'" "$noerror"
done
stop

# The database cannot be reached.
serve 1 18081
get '?TransactionID=100&ComputerID=2&ShopID=1'
check 'answers when the database is down' 'HTTP 200'
# The error label holds each error's message alone, without the exception's type or stack trace.
down='Unable to connect to any of the specified MySQL hosts<br>'
check 'connection error' " - Server Connection Error : $down"
check 'query error' " - Bind Report Error : $down"
check 'header row alone when the database is down' "$headeronly"
stop

rm -rf "$site"
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
