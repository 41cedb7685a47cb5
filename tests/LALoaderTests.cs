/*
 * Each test gets its own temp JSON file with a level, hp and armor, and the file is deleted in
 * Dispose.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using LAEngine;
using Xunit;

namespace LittleAdventure.Tests
{
    public class LALoaderTests : IDisposable
    {
        readonly string path = Path.GetTempFileName();

        public LALoaderTests()
        {
            File.WriteAllText(path, "{\"current_level\": \"Level_0\", \"hp\": 20, \"armor\": 0}");
        }

        public void Dispose() => File.Delete(path);

        [Fact]
        public void SavedValuesAreReadBackByANewLoader()
        {
            LALoader loader = new LALoader(path);
            loader.SetValue<string>("$.current_level", "Level_1");
            loader.SetValue<int>("$.hp", 12);
            loader.SaveFile();

            LALoader again = new LALoader(path);
            Assert.Equal("Level_1", again.GetValue<string>("$.current_level"));
            Assert.Equal(12, again.GetValue<int>("$.hp"));
            // armor was never set, so saving keeps keys that were not touched.
            Assert.Equal(0, again.GetValue<int>("$.armor"));
        }

        [Fact]
        public void UnknownKeyReadsAsDefaultAndIsNotAdded()
        {
            LALoader loader = new LALoader(path);
            // A missing path reads as the type's default: 0 for int and null for string.
            Assert.Equal(0, loader.GetValue<int>("$.mana"));
            Assert.Null(loader.GetValue<string>("$.name"));

            loader.SetValue<int>("$.mana", 5);
            loader.SaveFile();

            LALoader again = new LALoader(path);
            // SetValue on a missing path adds nothing to the saved file, and existing keys still
            // survive.
            Assert.Equal(0, again.GetValue<int>("$.mana"));
            Assert.Equal(20, again.GetValue<int>("$.hp"));
        }

        [Fact]
        public void TextThatIsNotJsonThrows()
        {
            File.WriteAllText(path, "current_level = Level_0");
            // The file is parsed in the constructor, so bad text fails before any GetValue.
            Assert.ThrowsAny<JsonException>(() => new LALoader(path));
        }
    }
}
