/*
 * Reads the built CustomControls.dll through System.Reflection.Metadata, without loading it, and
 * compares it and the source text with the theme XAML. The tests check that pack paths are
 * embedded resources, that ThemeInfo points generic resources at the source assembly, and that
 * style keys and frame part names match Generic.xaml and resFrameStyle.xaml. The matches are plain
 * substring or regex checks, so spelling and spacing in the XAML matter.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace KCommDialogs.Tests
{
    /// <summary>
    /// The theme that every K control and dialog takes its look from: the resources that the
    /// sources name are built into CustomControls.dll, and the keys they look up are in
    /// Themes/Generic.xaml.
    /// </summary>
    public class ThemeTests
    {
        /// <summary>
        /// The DLL path comes from assembly metadata keyed "CustomControls" on this test assembly;
        /// Single throws if there is none or more than one.
        /// </summary>
        private static readonly string dllPath = typeof(ThemeTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .Single(a => a.Key == "CustomControls").Value;

        private static readonly string generic = File.ReadAllText(Path.Combine(Sources.Root, "CustomControls", "Themes", "Generic.xaml"));

        [Fact]
        public void Every_pack_path_named_in_the_sources_is_a_resource_of_the_library()
        {
            HashSet<string> resources = ReadResourceNames();
            // WPF stores compiled XAML in g.resources under lower-case names ending in .baml, so
            // "/CustomControls;component/Themes/resFrameStyle.xaml" becomes
            // "themes/resframestyle.baml".
            List<string> named = Sources.Files("*.cs").Concat(Sources.Files("*.xaml"))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"/CustomControls;component/([\w/.]+\.\w+)").Select(m => m.Groups[1].Value))
                .Select(p => Regex.Replace(p.ToLowerInvariant(), @"\.xaml$", ".baml"))
                .Distinct().ToList();
            // The maximised frame may be absent: KWindow falls back to the normal one.
            named.Remove("themes/resframestylemax.baml");

            // This proves the regex found paths at all, so the check below can't pass on an empty
            // list.
            Assert.Contains("themes/images/telvilor.png", named);
            // The two theme dictionaries are required even where no source names them.
            Assert.All(named.Concat(new[] { "themes/generic.baml", "themes/resframestyle.baml" }), p => Assert.Contains(p, resources));
        }

        [Fact]
        public void The_generic_dictionary_is_found_through_ThemeInfo_in_the_source_assembly()
        {
            using (PEReader pe = new PEReader(File.OpenRead(dllPath)))
            {
                MetadataReader md = pe.GetMetadataReader();
                // ThemeInfoAttribute comes from another assembly, so its constructor is a member
                // reference; the attribute is found by the name of that reference's parent type.
                CustomAttribute themeInfo = md.GetAssemblyDefinition().GetCustomAttributes().Select(md.GetCustomAttribute)
                    .Single(a => md.GetString(md.GetTypeReference((TypeReferenceHandle)md.GetMemberReference((MemberReferenceHandle)a.Constructor).Parent).Name) == "ThemeInfoAttribute");
                // A custom-attribute blob starts with a UInt16 prolog, followed by each enum
                // argument as an Int32: first the theme dictionary location, then the generic one,
                // which is checked here.
                BlobReader args = md.GetBlobReader(themeInfo.Value);
                args.ReadUInt16();
                args.ReadInt32();
                Assert.Equal(1, args.ReadInt32()); // ResourceDictionaryLocation.SourceAssembly
            }
        }

        [Fact]
        public void Every_style_the_controls_look_up_is_a_key_of_the_generic_dictionary()
        {
            foreach (string file in Sources.Files("*.cs").Where(f => f.StartsWith(Path.Combine(Sources.Root, "CustomControls") + Path.DirectorySeparatorChar)))
            {
                string code = File.ReadAllText(file);
                // The first declared class is taken to be the control, and each
                // ComponentResourceKey lookup must appear in Generic.xaml in exactly this
                // markup-extension form.
                string type = Regex.Match(code, @"class (\w+)").Groups[1].Value;
                foreach (Match id in Regex.Matches(code, @"ComponentResourceKey\(GetType\(\), ""(\w+)""\)"))
                    Assert.Contains("TypeInTargetAssembly={x:Type local:" + type + "}, ResourceId=" + id.Groups[1].Value + "}", generic);
                // A control that overrides its default style key needs an implicit Style aimed at
                // its type.
                if (code.Contains("DefaultStyleKeyProperty.OverrideMetadata(typeof(" + type + ")"))
                    Assert.Matches(@"<Style TargetType=""\{x:Type local:" + type + @"\}""", generic);
            }

            string highlights = File.ReadAllText(Path.Combine(Sources.Root, "CustomControls", "Highlight.cs"));
            // Every member of the Highlight enum needs a keyed resource under KButton; for
            // example, "{ A, B }" gives "A" and "B".
            foreach (string name in Regex.Match(highlights, @"enum Highlight \{([^}]*)\}").Groups[1].Value.Split(',').Select(n => n.Trim()))
                Assert.Contains("TypeInTargetAssembly={x:Type local:KButton}, ResourceId=" + name + "}", generic);
        }

        [Fact]
        public void Every_frame_part_that_KWindow_and_KDialog_ask_for_is_in_the_theme()
        {
            string frame = File.ReadAllText(Path.Combine(Sources.Root, "CustomControls", "Themes", "resFrameStyle.xaml"));
            foreach (string window in new[] { "KWindow.cs", "KDialog.cs" })
            {
                string code = File.ReadAllText(Path.Combine(Sources.Root, "CustomControls", window));
                // A PART_ name may be defined in either dictionary, but the sizable borders and
                // KLoading must be in the frame file.
                foreach (Match part in Regex.Matches(code, @"""(PART_\w+)"""))
                    Assert.Contains("x:Name=\"" + part.Groups[1].Value + "\"", generic + frame);
                foreach (Match border in Regex.Matches(code, @"GetSizableBorder\(""(\w+)""\)"))
                    Assert.Contains("<Path x:Name=\"" + border.Groups[1].Value + "\"", frame);
                Assert.Contains("<local:KLoading x:Name=\"PART_kLoading\"", frame);
            }
        }

        private static HashSet<string> ReadResourceNames()
        {
            using (PEReader pe = new PEReader(File.OpenRead(dllPath)))
            {
                MetadataReader md = pe.GetMetadataReader();
                ManifestResource g = md.ManifestResources.Select(md.GetManifestResource)
                    .Single(r => md.GetString(r.Name) == "CustomControls.g.resources");
                // The managed resources start at the resources directory plus the manifest offset,
                // and each one is prefixed by its Int32 length.
                BlobReader blob = pe.GetSectionData(pe.PEHeaders.CorHeader.ResourcesDirectory.RelativeVirtualAddress + (int)g.Offset).GetReader();
                byte[] bytes = blob.ReadBytes(blob.ReadInt32());
                // ResourceReader yields one entry per embedded file, keyed by its lower-case path.
                using (ResourceReader reader = new ResourceReader(new MemoryStream(bytes)))
                    return new HashSet<string>(reader.Cast<DictionaryEntry>().Select(e => (string)e.Key));
            }
        }
    }
}
