#!/usr/bin/env python3
"""Small working replacement for the email log server's mmLog.php, which can't be had here.

Usage: mmlog.py PORT. It listens on 127.0.0.1:PORT. A POST to /app/mmLog.php with the form
fields EP=Mail and a non-empty Email appends the address to mmlog.log beside this file and
answers OK; any other request is answered with an error.
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

LOG = os.path.join(os.path.dirname(os.path.abspath(__file__)), "mmlog.log")


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        fields = parse_qs(body)
        email = fields.get("Email", [""])[0]
        if self.path == "/app/mmLog.php" and fields.get("EP") == ["Mail"] and email:
            with open(LOG, "a", encoding="utf-8") as log:
                log.write(email + "\n")
            self.answer(200, "OK")
        else:
            self.answer(400, "ERROR")

    def do_GET(self):
        self.answer(405, "ERROR")

    def log_message(self, format, *args):
        pass

    def answer(self, status, text):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
