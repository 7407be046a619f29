using System;
using System.Windows.Forms;

namespace LMAgent
{
    /// <summary>
    /// The version dialog: installed against required version of each CHECKVERSION application,
    /// with a button that installs the selected one.
    /// </summary>
    public partial class Form1 : Form
    {
        private const string cstrUpToDate = "Up to date";
        private const string cstrNotUpToDate = "Not up to date";

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the first iNumberApplications entries. Slots with no application name belong to
        /// sections with another command and are left out.
        /// </summary>
        public void GetCheckVersionInfoArray(CheckVersionInfo[] CheckVersionInfoArray, int iNumberApplications)
        {
            listViewVersions.Items.Clear();
            for (int i = 0; i < iNumberApplications; ++i)
            {
                CheckVersionInfo info = CheckVersionInfoArray[i];
                if (string.IsNullOrEmpty(info.StrApplicationName))
                {
                    continue;
                }
                ListViewItem item = new ListViewItem(new string[] {
                    info.StrApplicationName,
                    info.StrCurrentVersion,
                    info.StrRequiredVersion,
                    info.BoolCheckVersionStatus ? cstrUpToDate : cstrNotUpToDate });
                item.Tag = info;
                listViewVersions.Items.Add(item);
            }
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            if (listViewVersions.SelectedItems.Count == 0)
            {
                return;
            }
            CheckVersionInfo info = (CheckVersionInfo)listViewVersions.SelectedItems[0].Tag;
            Program.RunInstall(info.StrApplicationName, info.StrDownloadLink);
        }
    }
}
