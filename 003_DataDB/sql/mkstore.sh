#!/bin/sh
# Creates the site's two SQLite stores under <path>/cs from schema.sql, keyed like DataDB.GetData's connection
# string (Password=...), with the sqlcipher shell: cs/jbs.dll (main) and cs/jbshis.dll (history: this month's and
# last month's t_historyprice_<year>_<month> tables; run again in a new month, existing tables are kept).
# Usage: sh mkstore.sh <path>    (<path> = the site folder, registry HKLM\SOFTWARE\alrenoWebServer value path)
set -e
P="$1"; S="$(dirname "$0")/schema.sql"
KEY="PRAGMA key='DB_PASSWORD_PLACEHOLDER';"
mkdir -p "$P/cs"
if [ ! -s "$P/cs/jbs.dll" ]; then
  { echo "$KEY"; sed '/^-- ==== history store/,$d' "$S"; } | sqlcipher -bail "$P/cs/jbs.dll" >/dev/null
fi
first=$(date +%Y-%m-01)
{ echo "$KEY"
  for ym in $(date -d "$first" +%Y_%-m) $(date -d "$first -1 month" +%Y_%-m); do
    sed -n '/^-- ==== history store/,$p' "$S" | sed "s/YYYY_M/$ym/"
  done; } | sqlcipher -bail "$P/cs/jbshis.dll" >/dev/null
