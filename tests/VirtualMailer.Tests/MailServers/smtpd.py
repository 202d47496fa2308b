# Test-only SMTP server for the mail tests (python3-aiosmtpd): listens on 127.0.0.1:PORT, takes AUTH PLAIN or
# LOGIN for USER/PASSWORD without TLS, and stores each message, with X-MailFrom and X-RcptTo added, in the
# Maildir DIR. Usage: smtpd.py PORT DIR USER PASSWORD
import sys
import logging
import threading
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult, LoginPassword

port, maildir, user, password = sys.argv[1:5]
logging.disable(logging.WARNING)  # aiosmtpd's own deprecation notices


def authenticate(server, session, envelope, mechanism, auth_data):
    ok = isinstance(auth_data, LoginPassword) and auth_data.login.decode() == user and auth_data.password.decode() == password
    return AuthResult(success=ok, handled=False)  # unhandled failure: the server answers 535


controller = Controller(Mailbox(maildir), hostname="127.0.0.1", port=int(port),
                        authenticator=authenticate, auth_require_tls=False)
controller.start()
threading.Event().wait()
