#!/usr/bin/python3
"""Stand-in for the ECG upload server that AppCode.UploadTortefen (005 AppCode.Upload.cs) sends
recordings to through HttpService.UploadFiles (009). The real server cannot be had here.

    python3 stubs/upload/upload_server.py PORT [FOLDER]     (FOLDER defaults to ./uploads)

Listens on 127.0.0.1:PORT until killed. A POST (any path) with a multipart/form-data body is
read; the file part named "file" is stored in FOLDER under its own file name, and the field
"ecgNo" (the report's EcgIndex) is logged with it. The answer is JSON with "id" "0" and a
"message" on success, "id" "1" and the reason otherwise. HttpService writes its part lines
with Environment.NewLine, which is "\\n" under Mono, so both CRLF and LF bodies are read.
"""
import json
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

FILE_FIELD = "file"
ECG_NO_FIELD = "ecgNo"


def parse_multipart(body, boundary):
    """Returns {field name: (file name or None, bytes)} of a multipart/form-data body."""
    parts = {}
    for part in body.split(b"--" + boundary)[1:]:
        if part.startswith(b"--"):
            break
        newline = b"\r\n" if part.startswith(b"\r\n") else b"\n"
        part = part[len(newline):]
        head, _, content = part.partition(newline + newline)
        if content.endswith(newline):
            content = content[: -len(newline)]
        disposition = head.decode("utf-8", "replace")
        name = re.search(r'name="([^"]*)"', disposition)
        filename = re.search(r'filename="([^"]*)"', disposition)
        if name:
            parts[name.group(1)] = (filename.group(1) if filename else None, content)
    return parts


class UploadHandler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # so the client's "Expect: 100-continue" is answered

    def do_POST(self):
        boundary = re.search(r"boundary=([^;]+)", self.headers.get("Content-Type", ""))
        body = self.rfile.read(int(self.headers.get("Content-Length", "0")))
        parts = parse_multipart(body, boundary.group(1).strip('"').encode()) if boundary else {}
        filename, data = parts.get(FILE_FIELD, (None, None))
        if not filename:
            self.answer("1", "no file part named '%s'" % FILE_FIELD)
            return
        filename = os.path.basename(filename.replace("\\", "/"))
        with open(os.path.join(self.server.folder, filename), "wb") as f:
            f.write(data)
        ecg_no = parts.get(ECG_NO_FIELD, (None, b""))[1].decode("utf-8", "replace")
        self.log_message("stored %s (%d bytes), %s=%s", filename, len(data), ECG_NO_FIELD, ecg_no)
        self.answer("0", "stored " + filename)

    def answer(self, result_id, message):
        payload = json.dumps({"id": result_id, "message": message}).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(payload)))
        self.end_headers()
        self.wfile.write(payload)


def main():
    port = int(sys.argv[1])
    folder = sys.argv[2] if len(sys.argv) > 2 else "uploads"
    os.makedirs(folder, exist_ok=True)
    server = HTTPServer(("127.0.0.1", port), UploadHandler)
    server.folder = folder
    print("upload server on http://127.0.0.1:%d/, storing in %s" % (port, folder), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
