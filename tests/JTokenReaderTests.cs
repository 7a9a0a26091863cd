/*
 * Checks that JTokenReader.ReadJson turns a JSON reader into nested Dictionary<string, object>,
 * List<object> and primitive values. Each test builds a JsonTextReader over a string through
 * ReaderOn, which moves it to the first token. It then calls ReadJson and inspects the result,
 * covering key case folding, repeated keys, leading comments, unexpected tokens and input that is
 * cut short.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xunit;

namespace syntax.Seriazable.Tests
{
    public class JTokenReaderTests
    {
        /// <summary>
        /// ReadJson starts from the reader's current token, so the reader is advanced once here.
        /// The writer tests reuse this helper to feed ReadJson output back in.
        /// </summary>
        internal static JsonReader ReaderOn(string json)
        {
            JsonReader reader = new JsonTextReader(new StringReader(json));
            reader.Read();
            return reader;
        }

        [Fact]
        public void ReadJson_GivesNestedPlainValues()
        {
            var root = Assert.IsType<Dictionary<string, object>>(JTokenReader.ReadJson(ReaderOn(@"{""a"":[1,{""b"":""x""}],""c"":null}")));

            var list = Assert.IsType<List<object>>(root["a"]);
            // JSON integers come back as long, so comparing with the int 1 would fail.
            Assert.Equal(1L, list[0]);
            Assert.Equal("x", Assert.IsType<Dictionary<string, object>>(list[1])["b"]);
            Assert.Null(root["c"]);
        }

        [Fact]
        public void ReadJson_OnUnknownToken_ThrowsOrGivesRawValue()
        {
            JsonReader strict = ReaderOn(@"{""a"":1}");
            // A second Read leaves the reader on the property name "a". By default ReadJson
            // rejects it; with the flag off it returns the name as a raw string.
            strict.Read();
            Assert.Throws<JsonSerializationException>(() => JTokenReader.ReadJson(strict));

            JsonReader lenient = ReaderOn(@"{""a"":1}");
            lenient.Read();
            Assert.Equal("a", JTokenReader.ReadJson(lenient, throwExceptionOnUnknownType: false));
        }

        [Fact]
        public void ReadJson_ComparesKeysAsCaseSensitiveAsks()
        {
            const string json = @"{""Id"":1,""id"":2}";

            var folded = Assert.IsType<Dictionary<string, object>>(JTokenReader.ReadJson(ReaderOn(json)));
            // By default, keys that differ only in case collapse into one entry, which keeps the
            // first spelling and the last value.
            Assert.Equal(new Dictionary<string, object> { ["Id"] = 2L }, folded);

            var apart = Assert.IsType<Dictionary<string, object>>(JTokenReader.ReadJson(ReaderOn(json), true, true));
            Assert.Equal(new Dictionary<string, object> { ["Id"] = 1L, ["id"] = 2L }, apart);
        }

        [Theory]
        [InlineData(@"{""a"":1")]
        [InlineData(@"{""a"":")]
        [InlineData("[1,2")]
        [InlineData("/* only a comment */")]
        public void ReadJson_OnInputCutShort_Throws(string json)
        {
            Assert.Throws<JsonSerializationException>(() => JTokenReader.ReadJson(ReaderOn(json)));
        }

        [Fact]
        public void ReadJson_SkipsCommentBeforeValue_AndKeepsLastOfRepeatedKey()
        {
            Assert.Equal(7L, JTokenReader.ReadJson(ReaderOn("/* c */ 7")));

            var root = Assert.IsType<Dictionary<string, object>>(JTokenReader.ReadJson(ReaderOn(@"{""a"":1,""a"":2}")));
            Assert.Equal(2L, Assert.Single(root).Value);
        }
    }
}
