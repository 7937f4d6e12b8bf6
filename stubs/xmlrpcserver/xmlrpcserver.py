#!/usr/bin/env python3
"""Stand-in for the XML-RPC server that the XML-RPC web parts call (BakalarkaSample at /xmlrpcserver.ashx),
which can't be had here. Usage: xmlrpcserver.py PORT FOLDER EMPLOYEES_CSV
BakalarkaSample.GetFilesAll: the files of FOLDER; BakalarkaSample.GetEmployeesAll: the rows of the CSV
(columns jmeno, prijmeni, id, oddeleni, funkce). Both are read at each call."""
import csv
import datetime
import sys
from pathlib import Path
from xmlrpc.server import SimpleXMLRPCRequestHandler, SimpleXMLRPCServer


class Handler(SimpleXMLRPCRequestHandler):
    rpc_paths = ("/xmlrpcserver.ashx",)


port, folder, employees = int(sys.argv[1]), Path(sys.argv[2]), sys.argv[3]


def get_files_all():
    return [{"jmeno": f.name, "url": f.resolve().as_uri(), "velikost": f.stat().st_size // 1024,
             "vytvoreno": datetime.datetime.fromtimestamp(f.stat().st_mtime).strftime("%d.%m.%Y %H:%M")}
            for f in sorted(folder.iterdir()) if f.is_file()]


def get_employees_all():
    with open(employees, encoding="utf-8", newline="") as data:
        return [dict(row, id=int(row["id"])) for row in csv.DictReader(data)]


server = SimpleXMLRPCServer(("127.0.0.1", port), Handler, logRequests=False)
server.register_function(get_files_all, "BakalarkaSample.GetFilesAll")
server.register_function(get_employees_all, "BakalarkaSample.GetEmployeesAll")
server.serve_forever()
