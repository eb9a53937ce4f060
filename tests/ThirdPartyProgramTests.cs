/*
 * Tests the toolbar item, the management dialog, its editor and ThirdPartyXmlHandler against one
 * shared XML file at ThirdPartyXmlHandler.FilePath. Each test first rewrites or deletes that file,
 * so no test depends on what another left behind. Windows that open from a click are reached
 * through an Application.Idle handler, which inspects and closes them. Other tests drive the
 * dialog's controls directly and then read the file back to check what was saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Every test reads and writes the same Temp/ThirdPartyValue.xml beside the test assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRITEZA.RENRILIN.AddIns.Tests
{
    public class ThirdPartyProgramTests
    {
        #region 辅助

        /// <summary>
        /// Replaces the whole file with a Programs root holding the given entries in argument
        /// order, so the order written is the order the code under test reads.
        /// </summary>
        private static void WriteList(params string[] programs)
        {
            File.WriteAllText(ThirdPartyXmlHandler.FilePath, "<?xml version=\"1.0\"?><Programs>" + string.Concat(programs) + "</Programs>");
        }

        /// <summary>
        /// The path goes in the url element, which the handler reads back as Path, for example url
        /// "/a" comes back as Path "/a".
        /// </summary>
        private static string Entry(string name, string url, string argument)
        {
            return "<program><name>" + name + "</name><url>" + url + "</url><argument>" + argument + "</argument></program>";
        }

        /// <summary>
        /// Puts the item on a ToolStrip inside the given form and shows the form so the item's
        /// drop-down can be opened; disposing the form is left to the caller.
        /// </summary>
        private static ThirdPartyProgramToolStripItem ShowToolbar(Form host)
        {
            ThirdPartyProgramToolStripItem button = new ThirdPartyProgramToolStripItem();
            ToolStrip toolStrip = new ToolStrip();
            toolStrip.Items.Add(button);
            host.Controls.Add(toolStrip);
            host.Show();
            return button;
        }

        /// <summary>
        /// Shows the dialog non-modally so the test can set and click its controls directly, then
        /// dispose it with using.
        /// </summary>
        private static ThirdPartyProgram ShowDialog()
        {
            ThirdPartyProgram dialog = new ThirdPartyProgram();
            dialog.Show();
            return dialog;
        }

        private static string[] Names(ListBox list)
        {
            // Reads the list through each item's ToString, which is the text the ListBox displays.
            return list.Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        #endregion

        #region 工具栏按钮

        [Fact]
        public void DropDown_HidesOpenWithoutEntries_AndListsNamesInFileOrder()
        {
            // With no file, opening the drop-down must create one, which is checked below.
            File.Delete(ThirdPartyXmlHandler.FilePath);
            using (Form host = new Form())
            {
                ThirdPartyProgramToolStripItem button = ShowToolbar(host);
                ToolStripMenuItem items = (ToolStripMenuItem)button.DropDownItems["tsiItems"];

                button.ShowDropDown();
                // Available is false when the item is hidden, here because the file holds no
                // entries.
                Assert.False(items.Available);
                Assert.True(File.Exists(ThirdPartyXmlHandler.FilePath));
                button.HideDropDown();

                WriteList(Entry("B", "/b", ""), Entry("A", "/a", ""));
                button.ShowDropDown();
                Assert.True(items.Available);
                // B before A shows the entries are listed in file order, not sorted.
                Assert.Equal(new[] { "B", "A" }, items.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
            }
        }

        [Fact]
        public void ClickingAListedProgram_StartsItsPathWithItsArgument_AndReportsAMissingOne()
        {
            // A unique temp path that touch creates, so the file's existence proves the program
            // started with its argument.
            string trace = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The second entry's path is the same unique name plus ".exe", which does not exist,
            // so starting it must fail and be reported.
            WriteList(Entry("Touch", "/usr/bin/touch", trace), Entry("Gone", trace + ".exe", ""));
            bool reported = false;
            EventHandler idle = null;
            idle = delegate
            {
                // Any modal form counts as the report of the missing program; closing it lets the
                // click that raised it return.
                Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
                if (message != null)
                {
                    // Unsubscribing first makes the handler act only once.
                    Application.Idle -= idle;
                    reported = true;
                    message.Close();
                }
            };
            using (Form host = new Form())
            {
                ThirdPartyProgramToolStripItem button = ShowToolbar(host);
                button.ShowDropDown();
                ToolStripItemCollection items = ((ToolStripMenuItem)button.DropDownItems["tsiItems"]).DropDownItems;
                items[0].PerformClick();
                // Subscribed only after the first click, so the handler sees only the report from
                // the second one.
                Application.Idle += idle;
                try
                {
                    items[1].PerformClick();
                }
                finally
                {
                    // Also removed in finally so a throwing click cannot leave the handler
                    // attached for later tests.
                    Application.Idle -= idle;
                }
            }
            Assert.True(reported);

            // The started process runs on its own, so this polls up to 100 times at 100 ms, about
            // ten seconds, before the trace file is required.
            for (int i = 0; i < 100 && !File.Exists(trace); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(trace));
            File.Delete(trace);
        }

        [Fact]
        public void ManageMenuItem_OpensTheDialog_WithSavedNamesAndSelectedPath()
        {
            WriteList(Entry("A", "/a", ""), Entry("B", "/b", "-x"));
            string[] names = null;
            string firstPath = null, secondPath = null;
            EventHandler idle = null;
            idle = delegate
            {
                // Idle also fires before the dialog exists, so the handler waits until a form
                // named ThirdPartyProgram is open.
                Form dialog = Application.OpenForms["ThirdPartyProgram"];
                if (dialog == null)
                {
                    return;
                }
                Application.Idle -= idle;
                ListBox list = (ListBox)dialog.Controls["ListBox_Program"];
                names = Names(list);
                firstPath = dialog.Controls["textBox_url"].Text;
                // Changing the selection must update textBox_url, which secondPath checks.
                list.SelectedIndex = 1;
                secondPath = dialog.Controls["textBox_url"].Text;
                dialog.Close();
            };
            Application.Idle += idle;

            using (Form host = new Form())
            {
                ShowToolbar(host).DropDownItems["tsiMng"].PerformClick();
            }

            Assert.Equal(new[] { "A", "B" }, names);
            // "/a" shows the first entry is selected when the dialog opens.
            Assert.Equal("/a", firstPath);
            Assert.Equal("/b", secondPath);
        }

        #endregion

        #region 外部程序管理

        [Fact]
        public void Add_OpensEditorInAddingMode_AndSavesTrimmedEntry()
        {
            WriteList(Entry("A", "/a", ""));
            using (ThirdPartyProgram dialog = ShowDialog())
            {
                ((Button)dialog.Controls["jButton_add"]).PerformClick();
                // Single requires the dialog to own exactly one form, the editor opened by the
                // click.
                ThirdPartyEditor editor = (ThirdPartyEditor)dialog.OwnedForms.Single();
                Assert.True(editor.IsAdding);
                Assert.True(editor.Controls["textBox_name"].Enabled);

                // Padded values check that the saved entry is trimmed, as asserted after the
                // dialog closes.
                editor.Controls["textBox_name"].Text = "  Gimp ";
                editor.Controls["textBox_path"].Text = " /usr/bin/gimp ";
                editor.Controls["textBox_arg"].Text = " -n ";
                ((Button)editor.Controls["jButton_ok"]).PerformClick();

                // Pressing OK must both save and dispose the editor.
                Assert.True(editor.IsDisposed);
                Assert.Equal(new[] { "A", "Gimp" }, Names((ListBox)dialog.Controls["ListBox_Program"]));
            }

            ProgramDetailInfo saved = ThirdPartyXmlHandler.GetProgramsFromXml().Last();
            Assert.Equal(new[] { "Gimp", "/usr/bin/gimp", "-n" }, new[] { saved.Name, saved.Path, saved.Argument });
        }

        [Fact]
        public void Edit_OpensEditorWithEntryAndLockedName_AndSavesNewPathAndArgument()
        {
            WriteList(Entry("A", "/a", ""), Entry("B", "/b", "-x"));
            using (ThirdPartyProgram dialog = ShowDialog())
            {
                ((ListBox)dialog.Controls["ListBox_Program"]).SelectedIndex = 1;
                ((Button)dialog.Controls["jButton_edit"]).PerformClick();
                ThirdPartyEditor editor = (ThirdPartyEditor)dialog.OwnedForms.Single();
                Assert.False(editor.IsAdding);
                // The name is locked in edit mode because the name identifies the entry in the
                // file.
                Assert.False(editor.Controls["textBox_name"].Enabled);
                Assert.Equal("B", editor.Controls["textBox_name"].Text);
                Assert.Equal("/b", editor.Controls["textBox_path"].Text);
                Assert.Equal("-x", editor.Controls["textBox_arg"].Text);

                editor.Controls["textBox_path"].Text = "/c";
                editor.Controls["textBox_arg"].Text = "-y";
                ((Button)editor.Controls["jButton_ok"]).PerformClick();
                Assert.True(editor.IsDisposed);
            }

            List<ProgramDetailInfo> saved = ThirdPartyXmlHandler.GetProgramsFromXml();
            Assert.Equal(new[] { "A", "B" }, saved.Select(info => info.Name));
            Assert.Equal(new[] { "/a", "/c" }, saved.Select(info => info.Path));
            // Entry A's empty argument must survive the rewrite of entry B as an empty string.
            Assert.Equal(new[] { "", "-y" }, saved.Select(info => info.Argument));
        }

        [Fact]
        public void Delete_RemovesTheSelectedEntry()
        {
            WriteList(Entry("A", "/a", ""), Entry("B", "/b", ""), Entry("C", "/c", ""));
            using (ThirdPartyProgram dialog = ShowDialog())
            {
                ListBox list = (ListBox)dialog.Controls["ListBox_Program"];
                // Deleting the middle entry moves the selection to the first one, so textBox_url
                // shows "/a".
                list.SelectedIndex = 1;
                ((Button)dialog.Controls["jButton_del"]).PerformClick();

                Assert.Equal(new[] { "A", "C" }, Names(list));
                Assert.Equal("/a", dialog.Controls["textBox_url"].Text);
            }
            Assert.Equal(new[] { "A", "C" }, ThirdPartyXmlHandler.GetProgramsFromXml().Select(info => info.Name));
        }

        [Fact]
        public void Dialog_CreatesMissingFileEmpty_AndLeavesOutEntriesWithoutName()
        {
            // A missing file must open as an empty list and leave behind a file with no entries.
            File.Delete(ThirdPartyXmlHandler.FilePath);
            using (ThirdPartyProgram dialog = ShowDialog())
            {
                Assert.Empty(((ListBox)dialog.Controls["ListBox_Program"]).Items);
            }
            Assert.Empty(ThirdPartyXmlHandler.GetProgramsFromXml());

            // The entry with an empty name is left out, so A is both the only name and the
            // selected path.
            WriteList(Entry("", "/none", ""), Entry("A", "/a", ""));
            using (ThirdPartyProgram dialog = ShowDialog())
            {
                Assert.Equal(new[] { "A" }, Names((ListBox)dialog.Controls["ListBox_Program"]));
                Assert.Equal("/a", dialog.Controls["textBox_url"].Text);
            }
        }

        #endregion

        #region XML 规则

        [Fact]
        public void NameRules_NotFoundGivesEmptyEntry_LookupTakesLastMatch_DeleteRemovesFirstOnly()
        {
            // Two entries share the name A to show which one lookup and delete act on.
            WriteList(Entry("A", "/first", ""), Entry("A", "/second", ""));

            ProgramDetailInfo missing = ThirdPartyXmlHandler.GetElementFromXMLByProgramName("Z");
            // A name that is not found yields an entry object whose Name is null rather than a
            // null result.
            Assert.NotNull(missing);
            Assert.Null(missing.Name);
            Assert.Equal("/second", ThirdPartyXmlHandler.GetElementFromXMLByProgramName("A").Path);

            ThirdPartyXmlHandler.DeleteFromXmlByName("A");
            Assert.Equal(new[] { "/second" }, ThirdPartyXmlHandler.GetProgramsFromXml().Select(info => info.Path));
        }

        #endregion
    }
}
