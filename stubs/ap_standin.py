#!/usr/bin/env python3
"""Stand-in for a wireless access point (AP), the device that WinAC controls; the device itself is not rebuilt.

It speaks the AC's protocol on UDP port 12345, written from what Form1 sends and reads: every message is a
2-byte big-endian length, then the JSON. It answers WhereAreYou, pull_wl_config, get_devs, push_wl_config,
reboot and load_default, registers on start and sends `broadcast` every few seconds. It takes firmware in
`upgrade` blocks (the JSON, a NUL, the bytes), asks for a missing piece with `request_data` and writes the
whole image to a file.
Standard library only. Every message goes to BROADCAST_ADDRESS (127.255.255.255 when unset), port 12345.

  python3 stubs/ap_standin.py --mac 00:11:22:33:44:01 --alias hall [--devices MAC,MAC] [--set KEY=VALUE ...]
                              [--firmware PATH_OR_FOLDER] [--drop BLOCK]
"""
import argparse
import json
import os
import socket
import struct
import tempfile
import threading
import time

PORT = 12345
ANY = "FF:FF:FF:FF:FF:FF"


def configuration(mac):
    """What the AP starts with: every key that the AC's pull_wl_config reads."""
    return {
        "OP_MODE": "route", "USER_NAME": "admin", "USER_PASSWORD": "admin",
        "WAN_DHCP": "dhcp", "WAN_IP_ADDR": "10.0.0.2", "WAN_SUBNET_MASK": "255.255.255.0",
        "WAN_DEFAULT_GATEWAY": "10.0.0.1", "DNS1": "10.0.0.1", "DNS2": "0.0.0.0", "WAN_MAC_ADDR": mac,
        "IP_ADDR": "192.168.1.1", "SUBNET_MASK": "255.255.255.0", "DHCP": "DHCP_SERVER",
        "DHCP_CLIENT_START": "192.168.1.100", "DHCP_CLIENT_END": "192.168.1.200", "ELAN_MAC_ADDR": mac,
        "WLAN0_WLAN_DISABLED": "0", "WLAN0_SSID": "AP_" + mac.replace(":", "")[-4:], "WLAN0_CHANNEL": "0",
        "cur_channel": "6", "WLAN0_ENCRYPT": "wpa2", "WLAN0_PASSWD": "12345678",
    }


class AccessPoint:
    def __init__(self, args):
        self.mac = args.mac.upper()
        self.version = args.version
        self.devices = [d for d in args.devices.split(",") if d]
        self.started = dict(configuration(self.mac), alias=args.alias)
        for pair in args.set:
            key, _, value = pair.partition("=")
            self.started[key] = value
        self.state = dict(self.started)
        self.target = (os.environ.get("BROADCAST_ADDRESS", "127.255.255.255"), PORT)
        self.next_id = 0
        self.firmware = args.firmware
        self.drop = args.drop
        self.image, self.total, self.asked = {}, 0, None
        self.sock = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
        self.sock.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
        self.sock.setsockopt(socket.SOL_SOCKET, socket.SO_BROADCAST, 1)
        self.sock.bind(("0.0.0.0", PORT))

    def say(self, text):
        print(self.mac, text, flush=True)

    def send(self, message):
        data = json.dumps(dict(message, _source=self.mac, type="ap"), ensure_ascii=False).encode("utf-8")
        self.sock.sendto(struct.pack(">H", len(data)) + data, self.target)

    def request(self, method, params):
        self.next_id += 1
        self.send({"_target": ANY, "method": method, "params": params, "id": self.next_id})
        return self.next_id

    def answer(self, req, result):
        self.send({"_target": req.get("_source"), "result": result, "error": None, "id": req["id"]})

    def address(self):
        return self.state["WAN_IP_ADDR"] if self.state["OP_MODE"] == "route" else self.state["IP_ADDR"]

    def announce(self, every):
        while True:
            time.sleep(every)
            self.request("broadcast", {"version": self.version, "alias": self.state["alias"],
                                       "WLAN0_SSID": self.state["WLAN0_SSID"]})

    def on_request(self, req):
        method = req["method"]
        if method == "WhereAreYou":
            self.answer(req, {"version": self.version, "alias": self.state["alias"], "address": self.address(),
                              "WLAN0_SSID": self.state["WLAN0_SSID"]})
        elif method == "pull_wl_config":
            self.answer(req, {k: v for k, v in self.state.items() if k != "alias"})
        elif method == "get_devs":
            self.answer(req, [{"mac": d} for d in self.devices])
        elif method == "push_wl_config":
            self.state.update({k: str(v) for k, v in (req.get("params") or {}).items()})
            if self.state["WLAN0_CHANNEL"] != "0":
                self.state["cur_channel"] = self.state["WLAN0_CHANNEL"]
            self.answer(req, {"msg": "ok"})
        elif method == "reboot":
            self.answer(req, {"msg": "ok"})
        elif method == "load_default":
            self.state = dict(self.started)
            self.answer(req, {"msg": "ok"})
        else:
            return
        self.say("%s answered (id %s)" % (method, req["id"]))

    def on_upgrade(self, params, data):
        offset, size = int(params["offset"]), int(params["size"])
        if offset == 0:
            self.image, self.total = {}, int(params["total"])
        if self.drop is not None and offset // 1024 == self.drop:
            self.drop = None
            self.say("dropped the upgrade block at offset %d on purpose" % offset)
            return
        self.image[offset] = data[:size]
        self.say("upgrade block of %d bytes at offset %d" % (size, offset))
        if offset + size == self.total:
            self.check_image()

    def check_image(self):
        """After the last block: ask for the first missing piece, or write the image when it is whole."""
        have = 0
        for offset in sorted(self.image):
            if offset > have:
                break
            have = max(have, offset + len(self.image[offset]))
        if have < self.total:
            size = min([o for o in self.image if o > have] + [self.total]) - have
            self.asked = self.request("request_data", {"offset": have, "size": size})
            self.say("asked for %d bytes at offset %d" % (size, have))
            return
        path = self.firmware
        if os.path.isdir(path):
            path = os.path.join(path, "firmware-%s.bin" % self.mac.replace(":", ""))
        with open(path, "wb") as f:
            f.write(b"".join(self.image[o] for o in sorted(self.image))[:self.total])
        self.say("firmware of %d bytes written to %s" % (self.total, path))

    def on_message(self, msg, data):
        if msg.get("method") is not None and msg.get("id") is not None:
            self.on_request(msg)
        elif msg.get("method") == "upgrade":
            self.on_upgrade(msg["params"], data)
        elif "result" in msg:
            self.say("answer to id %s: %s" % (msg.get("id"), json.dumps(msg.get("result"), ensure_ascii=False)))
            if msg.get("id") == self.asked and msg["result"]:
                self.asked = None
                self.image[int(msg["result"]["offset"])] = data[:int(msg["result"]["size"])]
                self.check_image()

    def run(self, every):
        self.say("listening on UDP %d, sending to %s" % (PORT, self.target[0]))
        self.request("register", {"mac": self.mac, "name": self.state["alias"], "version": self.version})
        threading.Thread(target=self.announce, args=(every,), daemon=True).start()
        while True:
            data, _ = self.sock.recvfrom(65535)
            size = struct.unpack(">H", data[:2])[0]
            try:
                msg = json.loads(data[2:2 + size].decode("utf-8"))
            except ValueError:
                continue
            if msg.get("_source") == self.mac or msg.get("_target") not in (self.mac, ANY):
                continue
            self.on_message(msg, data[3 + size:])


def main():
    parser = argparse.ArgumentParser(description="Stand-in for a wireless AP managed by WinAC.")
    parser.add_argument("--mac", required=True, help="the AP's MAC address")
    parser.add_argument("--alias", required=True, help="the AP's alias")
    parser.add_argument("--version", default="1.0.0", help="firmware version it reports")
    parser.add_argument("--devices", default="", help="MACs of the devices connected to it, comma-separated")
    parser.add_argument("--set", action="append", default=[], metavar="KEY=VALUE",
                        help="a configuration value to start with instead of the default (repeatable)")
    parser.add_argument("--interval", type=float, default=5.0, help="seconds between its broadcasts")
    parser.add_argument("--firmware", default=tempfile.gettempdir(),
                        help="file, or folder, that an upgrade is written to (default: the temp folder)")
    parser.add_argument("--drop", type=int, metavar="BLOCK",
                        help="drop this upgrade block (0 is the first 1024 bytes) once, on purpose")
    args = parser.parse_args()
    AccessPoint(args).run(args.interval)


if __name__ == "__main__":
    try:
        main()
    except KeyboardInterrupt:
        pass
