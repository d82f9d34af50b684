/*
 * Turns the hex text into bytes and hands them to the chosen device parser. It then prints each
 * frame, its GPS records and, for Teltonika, each record's IO values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ElteRo.DeviceSharedObj.Teltonika2021;
using Torlafen.SharedObj.ITek;

// Reads a device's bytes written as hex in a file and prints the frames and records found.
// Usage: DeviceDump <itek|teltonika> <file.hex>
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.WriteLine("Usage: DeviceDump <itek|teltonika> <file.hex>");
            // Exit code 1 means bad arguments or an unknown device kind; 0 means the dump was
            // printed.
            return 1;
        }

        // Every non-hex character is removed, so spaces, newlines and separators may appear
        // anywhere in the file.
        string hex = Regex.Replace(File.ReadAllText(args[1]), "[^0-9A-Fa-f]", "");
        // Each pair of digits becomes one byte, and an odd last digit is ignored. For example,
        // "ABC" gives the single byte 0xAB.
        byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();

        if (args[0] == "itek")
        {
            List<ITekFrame> frames;
            new ITekFrameMgr().ParseData(bytes, bytes.Length, out frames);
            foreach (var f in frames)
            {
                Console.WriteLine("frame {0} status {1} serial {2} nr {3}", f.FrType, f.Status, f.SerialNr, f.FrameNr);
                // A frame without a record prints only its header line.
                if (f.Record != null)
                    Console.WriteLine("  record {0:u} lon {1} lat {2} sats {3}", f.Record.RTCDate, f.Record.Longitude, f.Record.Latitude, f.Record.SatelitesCount);
            }
        }
        else if (args[0] == "teltonika")
        {
            List<TeltonikaFrame> frames;
            // A false result is reported, but any frames parsed are still printed below.
            if (!new TeltonikaFrameParser(true).ParseData(bytes, bytes.Length, out frames))
                Console.WriteLine("stream not understood");
            foreach (var f in frames)
            {
                Console.WriteLine("frame {0} status {1} serial {2}", f.FrameType, f.Status, f.SerialNr);
                if (f.Commands != null)
                    Console.WriteLine("  command {0}", f.Commands.CommandsString);
                // A null Records list prints no record lines.
                foreach (var r in f.Records ?? new List<TeltonikaRecord>())
                {
                    Console.WriteLine("  record {0:u} lon {1} lat {2} sats {3} speed {4}", r.RTCDate, r.Longitude, r.Latitude, r.SatelitesCount, r.SpeedGPS);
                    foreach (var v in r.GetParamValues())
                        Console.WriteLine("    io {0} = {1}{2}", v.ID, v.DValue, v.ValueError ? " (out of range)" : "");
                }
            }
        }
        else
        {
            Console.WriteLine("Unknown device kind: " + args[0]);
            return 1;
        }
        return 0;
    }
}
