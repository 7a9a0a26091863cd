/*
 * Reads one JSON document from standard input into plain .NET values and writes it back to
 * standard output, in the null-handling mode named by the first argument (None when none is given).
 */
using System;
using Newtonsoft.Json;
using syntax.Seriazable;

JTokenWriter.NullValueHandlingMode mode = args.Length > 0
    ? Enum.Parse<JTokenWriter.NullValueHandlingMode>(args[0])
    : JTokenWriter.NullValueHandlingMode.None;

JsonReader reader = new JsonTextReader(Console.In);
reader.Read();
object value = JTokenReader.ReadJson(reader);

JsonWriter writer = new JsonTextWriter(Console.Out);
JTokenWriter.WriteValue(writer, value, mode);
writer.Flush();
Console.WriteLine();
