#!/usr/bin/python3
"""Stand-in for the museum's mail server and web API, on this machine only; not the real servers.

SMTP on 127.0.0.1:587 with STARTTLS and the one login it is started with: each message is stored
as a file in mail/. HTTP on 127.0.0.1:8765: each form post to /ROUTE is appended as a JSON line to
ROUTE.txt and answered with that line. Both write under <temp>/museu-servidores. The CA and the
localhost certificate are made at start, and the CA is trusted by Mono (cert-sync --user).

Run with Debian's python3: /usr/bin/python3 stubs/servidores.py [COMMAND ...]
With a command it runs the command and stops after it, with the command's exit status.
"""
import argparse
import logging
import json
import os
import ssl
import subprocess
import sys
import tempfile
import threading
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl

from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult

logging.getLogger("mail.log").setLevel(logging.ERROR)  # quiet aiosmtpd's own notices
PASTA = os.path.join(tempfile.gettempdir(), "museu-servidores")


def contexto_tls(chaves):
    def openssl(*args):
        subprocess.run(["openssl", *args], check=True, capture_output=True, cwd=chaves)

    # A new name each start: cert-sync drops a CA whose name it already holds.
    openssl("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2", "-subj", "/CN=Museu CA %d" % time.time_ns(),
            "-keyout", "ca.key", "-out", "ca.pem")
    openssl("req", "-newkey", "rsa:2048", "-nodes", "-subj", "/CN=localhost",
            "-keyout", "localhost.key", "-out", "localhost.csr")
    with open(os.path.join(chaves, "san.ext"), "w") as f:
        f.write("subjectAltName=DNS:localhost\n")
    openssl("x509", "-req", "-in", "localhost.csr", "-CA", "ca.pem", "-CAkey", "ca.key", "-CAcreateserial",
            "-days", "2", "-extfile", "san.ext", "-out", "localhost.pem")
    subprocess.run(["cert-sync", "--user", os.path.join(chaves, "ca.pem")], check=True, capture_output=True)
    contexto = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    contexto.set_ciphers("DEFAULT:@SECLEVEL=0")  # Mono's TLS client needs it
    contexto.load_cert_chain(os.path.join(chaves, "localhost.pem"), os.path.join(chaves, "localhost.key"))
    return contexto


class Correio:
    async def handle_DATA(self, server, session, envelope):
        pasta = os.path.join(PASTA, "mail")
        os.makedirs(pasta, exist_ok=True)
        with open(os.path.join(pasta, "%d.eml" % time.time_ns()), "wb") as f:
            f.write(envelope.original_content)
        return "250 OK"


class Api(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        corpo = self.rfile.read(int(self.headers["Content-Length"])).decode()
        linha = json.dumps(dict(parse_qsl(corpo, keep_blank_values=True)), ensure_ascii=False)
        with open(os.path.join(PASTA, os.path.basename(self.path) + ".txt"), "a", encoding="utf-8") as f:
            f.write(linha + "\n")
        resposta = linha.encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(resposta)))
        self.end_headers()
        self.wfile.write(resposta)

    def log_message(self, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description="Stand-in mail server and web API of the museum.")
    parser.add_argument("--usuario", default="museu@localhost")
    parser.add_argument("--senha", default="museu")
    parser.add_argument("comando", nargs=argparse.REMAINDER)
    args = parser.parse_args()

    def autenticar(server, session, envelope, mechanism, dados):
        return AuthResult(success=(dados.login.decode(), dados.password.decode()) == (args.usuario, args.senha), handled=False)

    os.makedirs(PASTA, exist_ok=True)
    chaves = tempfile.TemporaryDirectory()
    smtp = Controller(Correio(), hostname="127.0.0.1", port=587, server_hostname="localhost",
                      tls_context=contexto_tls(chaves.name), require_starttls=True,
                      authenticator=autenticar, auth_required=True)
    smtp.start()
    api = ThreadingHTTPServer(("127.0.0.1", 8765), Api)
    threading.Thread(target=api.serve_forever, daemon=True).start()
    try:
        if args.comando:
            sys.exit(subprocess.run(args.comando).returncode)
        print("mail on 127.0.0.1:587, web API on 127.0.0.1:8765, files in " + PASTA + "; Ctrl-C stops")
        threading.Event().wait()
    except KeyboardInterrupt:
        pass
    finally:
        smtp.stop()
        api.shutdown()
        chaves.cleanup()


if __name__ == "__main__":
    main()
