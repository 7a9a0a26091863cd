/*
 * Checks that JTokenWriter.WriteValue renders plain values as compact JSON through a
 * JsonTextWriter over a StringWriter. The inputs are ReadJson output, hand-built dictionaries and
 * class instances, and each null-handling mode is applied to one nested shape.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xunit;
using static syntax.Seriazable.JTokenWriter;

namespace syntax.Seriazable.Tests
{
    public class JTokenWriterTests
    {
        private static string Write(object value, NullValueHandlingMode mode = NullValueHandlingMode.None)
        {
            var text = new StringWriter();
            JTokenWriter.WriteValue(new JsonTextWriter(text), value, mode);
            return text.ToString();
        }

        [Fact]
        public void WriteValue_WritesWhatReadJsonGaveAsTheSameJson()
        {
            const string json = @"{""a"":[1,{""b"":""x""},true],""c"":null,""d"":2.5}";

            // Round trip: ReadJson output written back gives the input text unchanged, including
            // the long 1 and the double 2.5.
            Assert.Equal(json, Write(JTokenReader.ReadJson(JTokenReaderTests.ReaderOn(json))));
        }

        private class Item
        {
            public string Name { get; set; }
            public List<object> Tags { get; set; }
        }

        [Fact]
        public void WriteValue_WritesOtherDictionariesAndClassInstancesAsObjects()
        {
            // A dictionary with string values is also written as an object, and IgnoreElement
            // drops key "b" because its value is null.
            Assert.Equal(@"{""a"":""x""}", Write(new Dictionary<string, string> { ["a"] = "x", ["b"] = null }, NullValueHandlingMode.IgnoreElement));
            // Instance properties are written by name, and under None the nulls in the list and in
            // the nested Item stay null.
            Assert.Equal(@"{""Name"":""n"",""Tags"":[1,null,{""Name"":null,""Tags"":null}]}", Write(new Item { Name = "n", Tags = new List<object> { 1, null, new Item() } }));
        }

        [Theory]
        [InlineData(NullValueHandlingMode.None, @"{""a"":null,""b"":[null],""c"":{""d"":null}}")]
        [InlineData(NullValueHandlingMode.IgnoreElement, @"{""b"":[null],""c"":{""d"":null}}")]
        [InlineData(NullValueHandlingMode.ConvertToEmtpyString, @"{""a"":"""",""b"":[null],""c"":{""d"":null}}")]
        public void WriteValue_AppliesNullModeToTopObjectEntriesOnly(NullValueHandlingMode mode, string expected)
        {
            var value = new Dictionary<string, object>
            {
                ["a"] = null,
                ["b"] = new List<object> { null },
                ["c"] = new Dictionary<string, object> { ["d"] = null },
            };

            // Only the top-level entry "a" changes with the mode; the null inside list "b" and the
            // nested "d" stay null in every case.
            Assert.Equal(expected, Write(value, mode));
        }
    }
}
