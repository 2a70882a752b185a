#!/usr/bin/env python3
"""Stand-in for the central server, which can't be had here.

Answers the client's server ping: GET <address>?IdKlienta=<id> gives 200 when the id is admitted and
403 when it is not; the body is the server's version. A request sent to it as a proxy (absolute URI
in the request line) is answered the same way, so it also stands in for a proxy on the way.

    python3 stubs/serwer/serwer.py PORT ADMITTED_IDS VERSION     e.g. 8780 1,2 3.2.1
"""
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

port, dopuszczeni, wersja = int(sys.argv[1]), set(sys.argv[2].split(",")), sys.argv[3]


class Serwer(BaseHTTPRequestHandler):
    def do_GET(self):
        id_klienta = parse_qs(urlsplit(self.path).query).get("IdKlienta", [""])[0]
        tresc = wersja.encode()
        self.send_response(200 if id_klienta in dopuszczeni else 403)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(tresc)))
        self.end_headers()
        self.wfile.write(tresc)


ThreadingHTTPServer(("127.0.0.1", port), Serwer).serve_forever()
