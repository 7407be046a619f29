/*
 * Checks the version dialog and the private version comparison in Program. SetEntry fills array
 * slots the way Program.Main does, using the comparison reached by reflection. The dialog test
 * then reads back the text of every list row.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LMAgent.Tests
{
    public class CheckVersionTests
    {
        /// <summary>
        /// Program.GetCheckVersionStatus is private and static, and it takes the required version
        /// first, then the installed one.
        /// </summary>
        static bool GetCheckVersionStatus(string strRequired, string strCurrent)
        {
            MethodInfo method = typeof(Form1).Assembly.GetType("LMAgent.Program").GetMethod("GetCheckVersionStatus", BindingFlags.NonPublic | BindingFlags.Static);
            return (bool)method.Invoke(null, new object[] { strRequired, strCurrent });
        }

        static void SetEntry(CheckVersionInfo[] entries, int i, string strName, string strCurrent, string strRequired)
        {
            // Assigning through entries[i] changes the struct inside the array; a copy taken into
            // a local would leave the slot unchanged.
            entries[i].StrApplicationName = strName;
            entries[i].StrCurrentVersion = strCurrent;
            entries[i].StrRequiredVersion = strRequired;
            entries[i].BoolCheckVersionStatus = GetCheckVersionStatus(strRequired, strCurrent);
            entries[i].StrDownloadLink = "setup.exe";
        }

        [Fact]
        public void DialogListsEachCheckedApplicationWithItsStatus()
        {
            // As Program.Main fills the array: slot 2 belongs to a section with another command.
            CheckVersionInfo[] entries = new CheckVersionInfo[100];
            SetEntry(entries, 0, "Older", "1.2", "1.3");
            SetEntry(entries, 1, "Newer", "2.0", "1.9");
            SetEntry(entries, 3, "Missing", "", "1.0");

            using (Form1 form = new Form1())
            {
                // A count of 4 covers slots 0 to 3; slot 2 has no name and gives no row, so three
                // rows are expected.
                form.GetCheckVersionInfoArray(entries, 4);
                ListView list = form.Controls.OfType<ListView>().Single();
                string[][] rows = list.Items.Cast<ListViewItem>()
                    .Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text).ToArray()).ToArray();

                // An empty installed version counts as not up to date.
                Assert.Equal(new[] {
                    new[] { "Older", "1.2", "1.3", "Not up to date" },
                    new[] { "Newer", "2.0", "1.9", "Up to date" },
                    new[] { "Missing", "", "1.0", "Not up to date" } }, rows);
            }
        }

        [Theory]
        [InlineData("1.2", "1.2", true)]      // equal
        [InlineData("1.10", "1.9", false)]    // parts compare as numbers, not text
        [InlineData("1.2.1", "1.2", false)]   // a missing part counts as 0
        public void VersionIsUpToDateWhenAtLeastTheRequiredOne(string strRequired, string strCurrent, bool bExpected)
        {
            Assert.Equal(bExpected, GetCheckVersionStatus(strRequired, strCurrent));
        }
    }
}
