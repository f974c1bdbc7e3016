#!/usr/bin/env bash
# Stand-in for a receipt printer: starts CUPS with a CUPS-PDF queue named "pdf" (the default
# printer), so every page MeltaNor prints lands as a PDF in $PDF_OUT (default /var/spool/cups-pdf/out).
set -e
PDF_OUT=${PDF_OUT:-/var/spool/cups-pdf/out}
mkdir -p "$PDF_OUT" && chmod 0755 "$PDF_OUT"
sed -i "s|^#\?Out .*|Out $PDF_OUT|" /etc/cups/cups-pdf.conf
running() { lpstat -r 2>/dev/null | grep -q "is running"; }
running || (/usr/sbin/cupsd -f >/dev/null 2>&1 &)
for i in $(seq 300); do running && break; sleep 0.1; done
lpadmin -p pdf -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d pdf
echo "printer pdf ready, output in $PDF_OUT"
