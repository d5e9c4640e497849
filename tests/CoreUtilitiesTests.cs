/*
 * Checks FileSerializer on whole case files. A BasInfo save list and a nested form list are
 * written, opened and compared item by item. A file that is not a case file, one that breaks off
 * early, and a file that no longer exists each open as null.
 */
using System.Collections.Generic;
using System.IO;
using CoreFileSerializer;
using CoreInfo;
using Xunit;

namespace GaltaTra.Tests
{
    public class CoreUtilitiesTests
    {
        [Fact]
        public void CaseFileSavedAndOpenedGivesBackItsLists()
        {
            // Save: [0] BasInfo, then lists as Form/Page/Field write them (nested lists inline,
            // structure by "~<~" ... "~>~"). Open reads them back as lists without the markers.
            var basInfo = new BasInfo { Name = "Ab Exempel", PersonNo = "556677-8899", Comments = "rad 1\nrad 2", IsKoncern = true };
            var pages = new List<object> { new List<object> { "~<~", "1", "~>~" }, new List<object> { "~<~", "2", "~>~" } };
            // The null, empty, single-space and vertical-tab items check which values the file
            // changes, as traced in the assert on the first five items below.
            var form = new List<object> { "~<~", "102", null, "", " ", "a\u000Bb", "~<~", pages, "~>~", "~>~" };
            var saveList = new List<object> { basInfo.GetAsSaveList(), form };
            string file = Path.GetTempFileName();
            try
            {
                FileSerializer.Serialize(file, saveList);
                List<object> opened = FileSerializer.Deserialize(file, true);

                Assert.Equal(2, opened.Count);
                var back = new BasInfo();
                back.FromSaveList((List<object>)opened[0]);
                Assert.Equal("Ab Exempel", back.Name);
                Assert.Equal("556677-8899", back.PersonNo);
                // A bare "\n" in the comments comes back as "\r\n".
                Assert.Equal("rad 1\r\nrad 2", back.Comments);
                Assert.True(back.IsKoncern);

                var formBack = (List<object>)opened[1];
                // The outer markers are gone, so "102" is now item 0; the null comes back as "",
                // while "", " " and the vertical tab are kept.
                Assert.Equal(new object[] { "102", "", "", " ", "a\u000Bb" }, formBack.GetRange(0, 5));
                // The marked group around pages comes back as a single item, index 5, whose items
                // are the page lists, each without its markers.
                var pagesBack = (List<object>)formBack[5];
                Assert.Equal(new List<object> { "1" }, pagesBack[0]);
                Assert.Equal(new List<object> { "2" }, pagesBack[1]);

                // The list of files in the open guide reads only the first list of each file.
                Assert.Single(FileSerializer.Deserialize(file, false, true));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FileThatIsNoCaseFileOpensAsNull()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Text made of #-tagged lines, not a save list, opens as null.
                File.WriteAllText(file, "#FLAGGA 0\n#PROGRAM \"x\"\n");
                Assert.Null(FileSerializer.Deserialize(file, true, false));
                // Markup that breaks off before its elements close also gives null, not an
                // exception.
                File.WriteAllText(file, "<SaveList><l><s>ok</s>");
                Assert.Null(FileSerializer.Deserialize(file, true, false));
            }
            finally
            {
                File.Delete(file);
            }
            // Once the file is deleted, opening it gives null as well.
            Assert.Null(FileSerializer.Deserialize(file, true, false));
        }
    }
}
