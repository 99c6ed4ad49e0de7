#!/usr/bin/env bash
# Sets up the machine for the cloud stand-in (run as root, after which tests and the stand-in can use port 443):
# builds the stand-in, asks it for the host names ProbeEndPoint calls in cloud mode (from the project's own constants),
# maps them to 127.0.0.1 in /etc/hosts, makes a self-signed certificate for them with openssl, trusts it in the
# system store and Mono's (update-ca-certificates, cert-sync), and puts it with its key (.cer/.pvk) where Mono's
# HttpListener looks for the port. Usage: trust.sh [port]   (default 443)
set -euo pipefail
root="$(cd "$(dirname "$0")/../.." && pwd)"
port="${1:-443}"
mark="# probe agent cloud stand-in"
trusted=/usr/local/share/ca-certificates/probeagent-cloud-standin.crt
listener="${XDG_CONFIG_HOME:-${HOME:-/root}/.config}/.mono/httplistener"

dotnet build -nologo -v q "$root/stubs/CloudStandIn/CloudStandIn.csproj" >/dev/null
work="$(mktemp -d)"
trap 'rm -rf "$work"' EXIT
cp -r "$root/stubs/registry" "$work/registry"
hosts="$(MONO_REGISTRY_PATH="$work/registry" mono "$root/stubs/CloudStandIn/bin/Debug/net48/CloudStandIn.exe" --hosts | tr '\n' ' ')"
hosts="${hosts% }"

# /etc/hosts may be a mount point: rewrite it in place rather than replacing the file.
{ grep -vF "$mark" /etc/hosts || true; echo "127.0.0.1 $hosts $mark"; } > "$work/hosts"
cat "$work/hosts" > /etc/hosts

# Mono's TLS refuses a key whose private exponent, exponent1, exponent2 or coefficient, as the .pvk keeps it at full
# length, begins with a needless zero byte: its encoding (openssl prints the zero where it is needed) is shorter than
# full length. Such a key is replaced, and one made with such a part is made again.
short_key() {
  openssl rsa -inform PVK -in "$1" -noout -text 2>/dev/null | awk '
    /^Private-Key/ { n = substr($2, 2) / 8 } /^[a-zA-Z]/ { part = $1; next } { gsub(/[ :]/, ""); hex[part] = hex[part] $0 }
    END { full["privateExponent:"] = n; full["exponent1:"] = full["exponent2:"] = full["coefficient:"] = n / 2
          for (p in full) { if (length(hex[p]) / 2 < full[p]) exit 0 }; exit 1 }'
}

# A new certificate only when none is there yet, its key is short (above) or its names differ.
san="$(for h in $hosts; do printf 'DNS:%s,' "$h"; done)IP:127.0.0.1"
if [ ! -f "$trusted" ] || [ ! -f "$listener/$port.pvk" ] || short_key "$listener/$port.pvk" \
   || [ "$(openssl x509 -in "$trusted" -noout -ext subjectAltName | tail -n +2 | tr -d ' ')" != "$(echo "$san" | sed 's/IP:/IPAddress:/')" ]; then
  until [ -f "$work/key.pvk" ] && ! short_key "$work/key.pvk"; do
    openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj "/CN=Probe agent cloud stand-in" \
      -addext "subjectAltName=$san" -addext "basicConstraints=critical,CA:TRUE" \
      -addext "keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign" -addext "extendedKeyUsage=serverAuth" \
      -keyout "$work/key.pem" -out "$work/cert.pem" 2>/dev/null
    openssl rsa -in "$work/key.pem" -outform PVK -pvk-none -out "$work/key.pvk" 2>/dev/null
  done
  mkdir -p "$listener"
  openssl x509 -in "$work/cert.pem" -outform DER -out "$listener/$port.cer"
  cp "$work/key.pvk" "$listener/$port.pvk"
  cp "$work/cert.pem" "$trusted"
fi
update-ca-certificates >/dev/null 2>&1
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt
echo "cloud stand-in: $hosts -> 127.0.0.1, certificate trusted, HttpListener port $port"
