# Test-only SMTP server for the mail tests (python3-aiosmtpd): listens on 127.0.0.1:PORT, takes AUTH PLAIN or
# LOGIN for USER/PASSWORD without TLS, offers DSN (RFC 3461), and stores each message, with X-MailFrom, X-RcptTo
# and the MAIL and RCPT parameters (X-MailOptions, X-RcptOptions) added, in the Maildir DIR.
# Usage: smtpd.py PORT DIR USER PASSWORD
import sys
import logging
import threading
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import SMTP, AuthResult, LoginPassword

port, maildir, user, password = sys.argv[1:5]
logging.disable(logging.WARNING)  # aiosmtpd's own deprecation notices


def authenticate(server, session, envelope, mechanism, auth_data):
    ok = isinstance(auth_data, LoginPassword) and auth_data.login.decode() == user and auth_data.password.decode() == password
    return AuthResult(success=ok, handled=False)  # unhandled failure: the server answers 535


class DsnSMTP(SMTP):
    def _getparams(self, params):  # the DSN parameters are accepted and kept in the envelope's options
        result = super()._getparams(params)
        return None if result is None else {k: v for k, v in result.items() if k not in ("RET", "ENVID", "NOTIFY", "ORCPT")}


class DsnMailbox(Mailbox):
    async def handle_EHLO(self, server, session, envelope, hostname, responses):
        session.host_name = hostname
        return responses[:-1] + ["250-DSN"] + responses[-1:]

    def prepare_message(self, session, envelope):
        message = super().prepare_message(session, envelope)
        message["X-MailOptions"] = " ".join(envelope.mail_options)
        message["X-RcptOptions"] = " ".join(envelope.rcpt_options)
        return message


class DsnController(Controller):
    def factory(self):
        return DsnSMTP(self.handler, **self.SMTP_kwargs)


controller = DsnController(DsnMailbox(maildir), hostname="127.0.0.1", port=int(port),
                        authenticator=authenticate, auth_require_tls=False)
controller.start()
threading.Event().wait()
