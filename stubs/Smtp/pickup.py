# Stand-in for a mail server (none can be had here): takes mail by SMTP on 127.0.0.1 and
# writes each message as a .eml file into the pickup folder, as web.config's
# specifiedPickupDirectory says (Mono's SmtpClient reads only the network host from config).
# Usage: python3 -W ignore pickup.py PORT FOLDER
import asyncore, os, smtpd, sys, time


class Pickup(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kwargs):
        name = os.path.join(sys.argv[2], "%.6f.eml" % time.time())
        with open(name, "wb") as eml:
            eml.write(data)


Pickup(("127.0.0.1", int(sys.argv[1])), None, decode_data=False)
asyncore.loop()
