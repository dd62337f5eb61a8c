#!/bin/bash
# Starts (start) or stops (stop) the stand-in rates web service stubs/rates/Services.asmx on
# http://127.0.0.1:80/, in place of the vendor's http://www.calc-services.example/Services.asmx that
# App.GetExchangeRatesFromWeb calls. Debian's xsp4 (4.2) dies at start with Mono 6.8 (it needs the old
# Mono.Security TLS types), so the .asmx runs under its sibling fastcgi-mono-server4 behind lighttpd.
# start also points www.calc-services.example at this machine in /etc/hosts, and the machine's own name
# at 127.0.0.2 (App.HaveIPAddress looks for an address other than 127.0.0.1). Needs root.
set -e
root="$(cd "$(dirname "$0")/rates" && pwd)"
run=/tmp/ua-rates-service
host=www.calc-services.example

stop() {
	for p in lighttpd fastcgi; do
		[ -f "$run/$p.pid" ] && kill "$(cat "$run/$p.pid")" 2>/dev/null || true
		rm -f "$run/$p.pid"
	done
}

case "$1" in
start)
	# /etc/hosts is rewritten in place (it may be a mount)
	if ! grep -qE "^[^#]*[[:space:]]$host([[:space:]]|\$)" /etc/hosts; then
		echo "127.0.0.1 $host" >> /etc/hosts
	fi
	name="$(hostname)"
	if [ "$(getent ahostsv4 "$name" | awk '{print $1; exit}')" = 127.0.0.1 ] || ! getent hosts "$name" >/dev/null; then
		hosts="$(awk -v h="$name" '$1 == "127.0.0.1" { s = $1; for (i = 2; i <= NF; i++) if ($i != h) s = s " " $i; if (s == $1) next; $0 = s } { print }' /etc/hosts)"
		printf '%s\n127.0.0.2 %s\n' "$hosts" "$name" > /etc/hosts
	fi
	stop
	mkdir -p "$run"
	cat > "$run/lighttpd.conf" <<-EOF
		server.document-root = "$root"
		server.bind = "127.0.0.1"
		server.port = 80
		server.modules = ("mod_fastcgi")
		server.errorlog = "$run/lighttpd.log"
		fastcgi.server = ("/" => (("socket" => "$run/fastcgi.sock", "check-local" => "disable")))
	EOF
	fastcgi-mono-server4 /applications=/:"$root" /socket=unix:"$run/fastcgi.sock" > "$run/fastcgi.log" 2>&1 &
	echo $! > "$run/fastcgi.pid"
	lighttpd -D -f "$run/lighttpd.conf" > "$run/lighttpd.out" 2>&1 &
	echo $! > "$run/lighttpd.pid"
	# the first request compiles the service: wait for its description page
	for i in $(seq 60); do
		curl -sf -o /dev/null -m 30 "http://$host/Services.asmx?wsdl" && exit 0
		sleep 1
	done
	echo "rates service did not start: see $run" >&2
	exit 1
	;;
stop)
	stop
	;;
*)
	echo "usage: $0 start|stop" >&2
	exit 2
	;;
esac
