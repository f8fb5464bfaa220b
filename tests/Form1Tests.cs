/*
 * Runs Form1 through its startup, file reference, drag and drop, always-on-top and search paths,
 * then checks its text boxes, its private dialog and the binder files it writes. Each test gets
 * its own temp folder. Open sets XDW_USERFOLDERPATH and builds the form, and Search adds the
 * document name, the pattern and the button press on top of that. A Windows Forms timer keeps
 * ticking inside modal loops. On each tick it records and closes every message box into messages
 * and answers the open-file dialog with dialogAnswer, so the tests never block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace XDWGrepX.Tests
{
    /// <summary>
    /// Drives Form1 as the program builds it, on the xdwapi stand-in (stubs/xdwapi) found through
    /// LD_LIBRARY_PATH. A timer closes each message box and dialog that opens, and keeps its text.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Exposes the protected OnDragEnter and OnDragDrop so tests can feed drag events straight
        /// to the form without a real drag.
        /// </summary>
        private class TestForm : Form1
        {
            public void RaiseDragEnter(DragEventArgs e)
            {
                OnDragEnter(e);
            }

            public void RaiseDragDrop(DragEventArgs e)
            {
                OnDragDrop(e);
            }
        }

        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Each test instance creates a new random folder under the temp path, so written documents
        /// and binders never collide between tests.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly List<string> messages = new List<string>();
        private readonly Timer closer = new Timer();
        private TestForm form;
        /// <summary>
        /// Text typed into the open-file dialog when it appears; it stays null unless a test sets
        /// it.
        /// </summary>
        private string dialogAnswer;

        public Form1Tests()
        {
            // The timer ticks every 50 ms on the UI message loop, so it also fires while a modal
            // message box or dialog is pumping messages.
            closer.Interval = 50;
            closer.Tick += CloseOthers;
            closer.Start();
        }

        public void Dispose()
        {
            // The timer is disposed before the form, so no tick reaches a disposed form. The
            // recursive delete also removes any binder a search wrote.
            closer.Dispose();
            form?.Dispose();
            Directory.Delete(dir, true);
        }

        private void CloseOthers(object sender, EventArgs e)
        {
            // ToList takes a snapshot because Close changes Application.OpenForms during the loop.
            // The tested form is skipped so it stays open.
            foreach (Form other in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
            {
                // A window with a private msgbox_text field is taken as a message box; anything
                // else is handled as the file dialog below.
                FieldInfo text = other.GetType().GetField("msgbox_text", Private);
                if (text != null)
                {
                    messages.Add((string)text.GetValue(other));
                    other.Close();
                    continue;
                }
                // the open-file dialog: type the answer into its file name box and press Open
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(OFDin)).Text = dialogAnswer;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(OFDin)).PerformClick();
            }
        }

        private OpenFileDialog OFDin => (OpenFileDialog)typeof(Form1).GetField("OFDin", Private).GetValue(form);

        private void Open(string userFolder)
        {
            // A null value removes the variable. The startup tests show the constructor reads it
            // into OFDin.InitialDirectory, so it must be set before the form is built.
            Environment.SetEnvironmentVariable("XDW_USERFOLDERPATH", userFolder);
            form = new TestForm();
            form.Show();
            // DoEvents runs pending messages so startup work, including any error box, finishes
            // before the test goes on.
            Application.DoEvents();
        }

        private T Find<T>(string name) where T : Control
        {
            // The search is recursive through child controls, and Single throws if the name
            // matches no control or more than one.
            return (T)form.Controls.Find(name, true).Single();
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        private void Search(string document, string pattern)
        {
            Open(dir);
            Find<TextBox>("TBin").Text = document;
            Find<TextBox>("TBReg").Text = pattern;
            Find<Button>("BT1").PerformClick();
        }

        [Fact]
        public void StartGivesTheDialogItsFilterAndTheUserFolder()
        {
            Open(dir);
            Assert.Equal("XDWGrepX v1.01", form.Text);
            Assert.Equal("DocuWorks文書(xdw;xbd)|*.xdw;*.xbd", OFDin.Filter);
            Assert.Equal(dir, OFDin.InitialDirectory);
            Assert.Empty(messages);
        }

        [Fact]
        public void StartWithoutUserFolderShowsTheErrorAndKeepsTheDefaultFolder()
        {
            // With the variable removed, startup shows the API error and leaves InitialDirectory
            // empty.
            Open(null);
            Assert.Equal(new[] { "DocuWorks API Error" }, messages);
            Assert.Equal("", OFDin.InitialDirectory);
        }

        [Fact]
        public void ReferencePutsTheChosenFileInTBin()
        {
            dialogAnswer = Write("a.xdw", "text");
            Open(dir);
            Find<Button>("BTRef").PerformClick();
            Assert.Equal(dialogAnswer, Find<TextBox>("TBin").Text);
        }

        [Fact]
        public void DroppedFileLandsInTBinAndOtherDataGetsNoEffect()
        {
            Open(dir);
            // Of the two dropped paths only the first reaches TBin.
            DragEventArgs file = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/x/a.xdw", "/x/b.xdw" }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            form.RaiseDragEnter(file);
            form.RaiseDragDrop(file);
            Assert.Equal(DragDropEffects.Copy, file.Effect);
            Assert.Equal("/x/a.xdw", Find<TextBox>("TBin").Text);

            // Plain text data is refused with None even though the starting effect is Copy.
            DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.Text, "a.xdw"), 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);
            form.RaiseDragEnter(text);
            Assert.Equal(DragDropEffects.None, text.Effect);
        }

        [Fact]
        public void AlwaysOnTopFollowsCB1()
        {
            Open(dir);
            CheckBox check = Find<CheckBox>("CB1");
            check.Checked = true;
            Assert.True(form.TopMost);
            check.Checked = false;
            Assert.False(form.TopMost);
        }

        [Fact]
        public void EmptyInputsAreReportedBeforeAnyDocumentIsOpened()
        {
            // The document name is non-empty but missing, yet only the pattern message appears and
            // no API error is shown, so the empty pattern stops the search before any open.
            Search(Path.Combine(dir, "missing.xdw"), "");
            Assert.Equal(new[] { "検索文字列が入力されていません。" }, messages);
            Assert.Same(Find<TextBox>("TBReg"), form.ActiveControl);

            messages.Clear();
            Find<TextBox>("TBin").Text = "";
            Find<TextBox>("TBReg").Text = "a";
            Find<Button>("BT1").PerformClick();
            Assert.Equal(new[] { "検索文書名が入力されていません。" }, messages);
            Assert.Same(Find<TextBox>("TBin"), form.ActiveControl);
        }

        [Fact]
        public void SearchGathersTheHitPagesOfADocumentIntoABinder()
        {
            // Form feeds split this test document into four pages; pages 2 and 4 hold digits, so
            // the binder doc_grep.xbd gets those two pages.
            Search(Write("doc.xdw", "alpha\fbeta 42\fgamma\fdelta 7"), @"\d+");
            string binder = Path.Combine(dir, "doc_grep.xbd");
            Assert.Equal(new[] { "2ページ見つかりました。\n" + binder }, messages);
            Assert.Equal("XDWBINDER 0 0\n\u001D2ページ\nbeta 42\u001D4ページ\ndelta 7", File.ReadAllText(binder));
            Assert.False(Find<ProgressBar>("PBar1").Visible);
            Assert.True(Find<Button>("BT1").Enabled);
        }

        [Fact]
        public void SearchCountsTheBinderPagesAcrossItsDocuments()
        {
            // The hit is the only page of the second document, yet it is reported as page 3
            // because the first document's two pages are counted before it.
            Search(Write("bind.xbd", "XDWBINDER 2 3\n\u001Dfirst\none\ftwo\u001Dsecond\nthree 3"), "3");
            Assert.Equal("XDWBINDER 0 0\n\u001D3ページ\nthree 3", File.ReadAllText(Path.Combine(dir, "bind_grep.xbd")));
        }

        [Fact]
        public void SearchWithoutHitsWritesNoBinder()
        {
            Search(Write("doc.xdw", "alpha\fbeta"), "zzz");
            Assert.Equal(new[] { "一致するページは見つかりませんでした。" }, messages);
            Assert.False(File.Exists(Path.Combine(dir, "doc_grep.xbd")));
        }

        [Fact]
        public void SearchOfADocumentThatCannotBeOpenedShowsTheError()
        {
            // A failed open shows the API error, writes no binder and leaves BT1 enabled again.
            Search(Path.Combine(dir, "missing.xdw"), "a");
            Assert.Equal(new[] { "DocuWorks API Error" }, messages);
            Assert.False(File.Exists(Path.Combine(dir, "missing_grep.xbd")));
            Assert.True(Find<Button>("BT1").Enabled);
        }
    }
}
