/*
 * Top-level statements that set an EQ band and a crossover. Each one is printed as a text line, as
 * device bytes in hex and as JSON. Each is then rebuilt three ways: with FromString, by assigning
 * Bytes, and through Json.NET. The three rebuilt copies are printed side by side so they can be
 * compared with the original.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using StructLibrary;

// Fills an EQ band and a crossover, shows each as a text line, device bytes and JSON, and reads each back.
var eq = new CEq(1000, EInOut.In, 0, 0);
eq.Gain.Value = 6;
eq.Q.Value = 1.41f;
var xover = new CXover(EInOut.Out, 1);
xover.Hpf.Fc.Value = 80;
xover.Lpf.Fc.Value = 12000;

Console.WriteLine("EQ text:   " + eq);
Console.WriteLine("EQ bytes:  " + eq.Bytes.ToArray().ToHexString());
Console.WriteLine("EQ JSON:   " + JsonConvert.SerializeObject(eq));
var eqText = new CEq();
eqText.FromString(eq.ToString());
var eqBytes = new CEq { Bytes = eq.Bytes };
var eqJson = JsonConvert.DeserializeObject<CEq>(JsonConvert.SerializeObject(eq));
Console.WriteLine("EQ back:   " + eqText.ToHumanString() + " | " + eqBytes.ToHumanString() + " | " + eqJson.ToHumanString());

Console.WriteLine("Xover text:  " + xover);
Console.WriteLine("Xover bytes: " + xover.Bytes.ToArray().ToHexString());
Console.WriteLine("Xover JSON:  " + JsonConvert.SerializeObject(xover));
// The crossover copies are built with the same direction and index as the original, and only the
// parameter values are filled in afterwards.
var xoverText = new CXover(EInOut.Out, 1);
xoverText.FromString(xover.ToString());
var xoverBytes = new CXover(EInOut.Out, 1) { Bytes = xover.Bytes };
var xoverJson = new CXover(EInOut.Out, 1);
// PopulateObject fills an instance that already exists, instead of letting the serializer
// construct a CXover itself as it does for the CEq.
JsonConvert.PopulateObject(JsonConvert.SerializeObject(xover), xoverJson);
// The crossover's human-readable text spans several lines, so the newlines are swapped for
// separators to keep the output on one console line.
Console.WriteLine("Xover back from text:  " + xoverText.ToHumanString().Replace("\n", " | "));
Console.WriteLine("Xover back from bytes: " + xoverBytes.ToHumanString().Replace("\n", " | "));
Console.WriteLine("Xover back from JSON:  " + xoverJson.ToHumanString().Replace("\n", " | "));
