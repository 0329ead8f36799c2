using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace KCommDialogs.Tests
{
    /// <summary>
    /// A dialog whose handler is written but joined to nothing can't be answered: every event
    /// handler in a window's code is named in its XAML or hooked in its code.
    /// </summary>
    public class HandlerTests
    {
        [Fact]
        public void Every_handler_of_every_window_is_joined_to_its_event()
        {
            var handlers = Sources.Files("*.xaml").SelectMany(xamlFile =>
            {
                string xaml = File.ReadAllText(xamlFile);
                string codeFile = File.Exists(xamlFile + ".cs") ? xamlFile + ".cs" : Path.ChangeExtension(xamlFile, ".cs");
                string code = File.Exists(codeFile) ? Regex.Replace(File.ReadAllText(codeFile), "//.*", "") : "";
                return Regex.Matches(code, @"void (\w+)\(object sender, [\w.]+ e\)").Select(m => m.Groups[1].Value)
                    .Select(name => new { name, joined = xaml.Contains("=\"" + name + "\"") || Regex.Matches(code, @"\b" + name + @"\b").Count > 1 });
            }).ToList();

            Assert.Contains(handlers, h => h.name == "btn_Click");
            Assert.All(handlers, h => Assert.True(h.joined, h.name + " is joined to no event"));
        }
    }
}
