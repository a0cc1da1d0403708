#!/bin/bash
# Starts the site with a fresh stand-in database and drives it over HTTP as a browser would.
cd "$(dirname "$0")"
work=$(mktemp -d)
UA="Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US; rv:1.9.0.1) Gecko/2008070208 Firefox/3.0.1"
sqlite3 "$work/Example_States.db" < src/App_Data/Example_States.sql
sqlite3 "$work/Example_States.db" "INSERT INTO StateSite (See, Date) VALUES (5, '$(date -d yesterday +%F)')"

start() {
    ./start.sh "$work/Example_States.db" >> "$work/site.log" 2>&1 &
    site=$!
    for i in $(seq 120); do   # LogOut.aspx starts and ends a session: the online count stays
        curl -sf -o /dev/null http://127.0.0.1:8080/LogOut.aspx && return
        sleep 1
    done
    cat "$work/site.log"; exit 1
}
stop() { kill $site; wait $site; }
get() { curl -s -b "$work/$1" -c "$work/$1" -A "$UA" "${@:3}" "http://127.0.0.1:8080/$2"; }
label() { v=$(grep -o "$1\">[^<]*" <<<"$page"); echo "${v#*>}"; }
is() { [ "$(label $1)" = "$2" ] || { echo "  $1 is '$(label $1)', not '$2'"; return 1; }; }
count() { v=$(label $1); echo $((${v% *} + 0)); }

home_page_shows_the_figures() {
    page=$(get a "" -H "X-Forwarded-For: 203.0.113.7")
    # Default's Page_Load runs before Main.Master's: the first page shows today's visits before its own
    is lblOnline "1 نفر" && is lblSeeNow " نفر" && is lblSeeLast "5 نفر" && is lblSeeAll "5 نفر" &&
        is lblIP 203.0.113.7 && is lblBrowser Firefox && is lblWindows WinXP
}

each_new_session_is_one_online_user() {
    page=$(get b) && is lblOnline "2 نفر" && is lblIP 127.0.0.1 || return 1
    page=$(get a) && is lblOnline "2 نفر"   # the same session again
}

log_out_ends_the_session() {
    get a LogOut.aspx | grep -q "شما از سایت خارج شدید" || return 1
    page=$(get c) && is lblOnline "2 نفر"
}

visits_are_counted_per_day() {
    page=$(get b)
    now=$(count lblSeeNow) all=$(count lblSeeAll)
    page=$(get b) && is lblSeeNow "$((now + 1)) نفر" && is lblSeeAll "$((all + 1)) نفر" && is lblSeeLast "5 نفر" || return 1
    stop   # a new day: the rows move back a day in the stand-in's database file, which keeps them
    sqlite3 "$work/Example_States.db" "UPDATE StateSite SET Date = date(Date, '-1 day')"
    start; (for i in $(seq 10); do curl -s http://127.0.0.1:8080/ & done; wait) > /dev/null   # ten first visits at once
    page=$(get b) && is lblSeeNow "10 نفر" && is lblSeeLast "$((now + 2)) نفر" && is lblSeeAll "$((all + 12)) نفر"
}

start
trap 'stop; rm -rf "$work"' EXIT
passed=0 failed=0
for t in home_page_shows_the_figures each_new_session_is_one_online_user log_out_ends_the_session visits_are_counted_per_day; do
    if $t; then passed=$((passed + 1)); echo "ok $t"; else failed=$((failed + 1)); echo "FAILED $t"; fi
done
echo "$passed passed, $failed failed"
[ $failed = 0 ]
