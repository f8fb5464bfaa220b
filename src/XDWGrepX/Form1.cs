/*
 * Runs a single-window tool that searches a document or binder page by page with a regular
 * expression and writes the matching pages into a new binder next to the source file. The path
 * comes from typing, from the reference button's file dialog, or from a file dropped on the form.
 * The search button checks both text boxes, then calls GrepDoc synchronously on the UI thread.
 * GrepDoc opens the source read-only and collects 1-based matching page numbers. It then extracts
 * each hit to a temporary file and inserts it into the new binder before saving. Every native call
 * goes through XDWAPI, and the finally block closes whichever handles were opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using XDWAPI;

namespace XDWGrepX
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            toolTip1.SetToolTip(this.TBReg, "検索する文字列を正規表現で入力。");
            toolTip1.SetToolTip(this.TBin, "検索するDocuworks文書、バインダー");
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the file dialog and for OLE drag and
        /// drop, which the form enables with AllowDrop.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new Form1());
        }

        private void BT1_Click(object sender, EventArgs e)
        {
            if (this.TBReg.Text.Length <= 0)
            {
                ShowError("検索文字列が入力されていません。");
                this.TBReg.Focus();
                return;
            }
            if (this.TBin.Text.Length <= 0)
            {
                ShowError("検索文書名が入力されていません。");
                this.TBin.Focus();
                return;
            }
            // The button is disabled only for the synchronous GrepDoc call. It is re-enabled after
            // GrepDoc returns, including after its early returns on errors.
            this.BT1.Enabled = false;

            GrepDoc(this.TBin.Text, this.TBReg.Text);

            this.BT1.Enabled = true;

        }
        /// <summary>
        /// Reads each page's text of the document or binder FileName, matches it against the regular
        /// expression RegStr, and gathers the pages that match into a new binder beside it.
        /// </summary>
        private void GrepDoc(string FileName, string RegStr)
        {
            // Handles stay 0 until opened, so the finally block can tell which ones to close by
            // testing for a positive value.
            int sts_api = 0;
            int handle = 0;
            int binder = 0;
            unsafe
            {
                try
                {
                    XDWAPI.XDWAPI.XDW_OPEN_MODE mode = new XDWAPI.XDWAPI.XDW_OPEN_MODE();
                    // The library reads nSize to learn the struct's size. The same mode value is
                    // reused later for the binder, with only nOption changed.
                    mode.nSize = sizeof(XDWAPI.XDWAPI.XDW_OPEN_MODE);
                    mode.nOption = XDWAPI.XDWAPI.XDW_OPEN_READONLY;
                    sts_api = XDWAPI.XDWAPI.XDW_OpenDocumentHandle(FileName, &handle, &mode);
                    if (sts_api <= 0)
                    {
                        ShowError("DocuWorks API Error");
                        return;
                    }
                    XDWAPI.XDWAPI.XDW_DOCUMENT_INFO info = new XDWAPI.XDWAPI.XDW_DOCUMENT_INFO();
                    info.nSize = sizeof(XDWAPI.XDWAPI.XDW_DOCUMENT_INFO);
                    sts_api = XDWAPI.XDWAPI.XDW_GetDocumentInformation(handle, &info);
                    if (sts_api <= 0)
                    {
                        ShowError("DocuWorks API Error");
                        return;
                    }

                    // ページごとにテキストを取得し、正規表現に一致するページを集める
                    Regex reg = new Regex(RegStr);
                    List<int> hits = new List<int>();
                    this.PBar1.Minimum = 0;
                    // Maximum equals the page count, so setting Value to the page number after
                    // each page fills the bar exactly on the last page. A 10-page file steps from
                    // 1 through 10.
                    this.PBar1.Maximum = info.nPages;
                    this.PBar1.Value = 0;
                    this.PBar1.Visible = true;
                    for (int page = 1; page <= info.nPages; page++)
                    {
                        // A null buffer with size 0 asks for the text size, which comes back in
                        // place of a status. A result of zero or below ends the whole search.
                        int size = XDWAPI.XDWAPI.XDW_GetPageTextToMemory(handle, page, null, 0, null);
                        if (size <= 0)
                        {
                            ShowError("DocuWorks API Error");
                            return;
                        }
                        StringBuilder Value = new StringBuilder(size);
                        sts_api = XDWAPI.XDWAPI.XDW_GetPageTextToMemory(handle, page, Value, Value.Capacity, null);
                        if (sts_api <= 0)
                        {
                            ShowError("DocuWorks API Error");
                            return;
                        }
                        // A page is recorded once no matter how many matches it contains, since
                        // IsMatch stops at the first one.
                        if (reg.IsMatch(Value.ToString()))
                        {
                            hits.Add(page);
                        }
                        this.PBar1.Value = page;
                    }
                    // With no hits, the method returns before any output binder is created.
                    if (hits.Count <= 0)
                    {
                        MessageBox.Show("一致するページは見つかりませんでした。");
                        return;
                    }

                    // 一致したページを1ページずつ新しいバインダーに挿入する
                    string outPath = Path.Combine(Path.GetDirectoryName(FileName), Path.GetFileNameWithoutExtension(FileName) + "_grep.xbd");
                    // The output path is the source's folder and base name plus _grep.xbd. For
                    // example, report.xdw yields report_grep.xbd in the same folder.
                    XDWAPI.XDWAPI.XDW_BINDER_INITIAL_DATA initData = new XDWAPI.XDWAPI.XDW_BINDER_INITIAL_DATA();
                    initData.nSize = sizeof(XDWAPI.XDWAPI.XDW_BINDER_INITIAL_DATA);
                    initData.nBinderColor = XDWAPI.XDWAPI.XDW_BINDER_COLOR_0;
                    initData.nBinderSize = XDWAPI.XDWAPI.XDW_SIZE_FREE;
                    sts_api = XDWAPI.XDWAPI.XDW_CreateBinder(outPath, &initData, null);
                    if (sts_api <= 0)
                    {
                        ShowError("DocuWorks API Error");
                        return;
                    }
                    mode.nOption = XDWAPI.XDWAPI.XDW_OPEN_UPDATE;
                    sts_api = XDWAPI.XDWAPI.XDW_OpenDocumentHandle(outPath, &binder, &mode);
                    if (sts_api <= 0)
                    {
                        ShowError("DocuWorks API Error");
                        return;
                    }
                    // Binder positions are 1-based and follow hit order. For hits [3, 7], page 3
                    // goes to position 1 named 3ページ, and page 7 goes to position 2 named 7ページ.
                    for (int i = 0; i < hits.Count; i++)
                    {
                        string tmpPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xdw");
                        sts_api = XDWAPI.XDWAPI.XDW_GetPage(handle, hits[i], tmpPath, null);
                        // Each step runs only if the previous one succeeded, so sts_api ends up
                        // holding the first failing status.
                        if (sts_api > 0)
                        {
                            sts_api = XDWAPI.XDWAPI.XDW_InsertDocumentToBinder(binder, i + 1, tmpPath, null);
                        }
                        if (sts_api > 0)
                        {
                            sts_api = XDWAPI.XDWAPI.XDW_SetDocumentNameInBinder(binder, i + 1, hits[i] + "ページ", null);
                        }
                        // The temporary file is deleted before the status check, so it is removed
                        // whether or not the page was inserted.
                        File.Delete(tmpPath);
                        if (sts_api <= 0)
                        {
                            ShowError("DocuWorks API Error");
                            return;
                        }
                    }
                    sts_api = XDWAPI.XDWAPI.XDW_SaveDocument(binder, null);
                    if (sts_api <= 0)
                    {
                        ShowError("DocuWorks API Error");
                        return;
                    }
                    MessageBox.Show(hits.Count + "ページ見つかりました。\n" + outPath);
                }
                finally
                {
                    // The binder handle is closed before the source handle, and the progress bar
                    // is hidden on every exit path.
                    if (binder > 0)
                    {
                        XDWAPI.XDWAPI.XDW_CloseDocumentHandle(binder, null);
                    }
                    if (handle > 0)
                    {
                        XDWAPI.XDWAPI.XDW_CloseDocumentHandle(handle, null);
                    }
                    this.PBar1.Visible = false;
                }
            }
        }

        private void ShowError(string Msg)
        {
            MessageBox.Show(Msg);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.OFDin_init();
        }
        private void OFDin_init()
        {
            this.OFDin.Filter = "DocuWorks文書(xdw;xbd)|*.xdw;*.xbd";
            this.OFDin.Multiselect = false;
            this.OFDin.ValidateNames = true;
            int sts_api = 0;
            unsafe
            {
                StringBuilder Value = new StringBuilder(256);
                // The user folder path is read into a 256-character buffer. On failure,
                // InitialDirectory is left unset and the dialog keeps its default starting folder.
                sts_api = XDWAPI.XDWAPI.XDW_GetInformation(XDWAPI.XDWAPI.XDW_GI_USERFOLDERPATH, Value, Value.Capacity, null);
                if (sts_api <= 0)
                {
                    ShowError("DocuWorks API Error");
                    return;
                }
                this.OFDin.InitialDirectory = Value.ToString();
            }
        }

        private void BTRef_Click(object sender, EventArgs e)
        {
            if (this.OFDin.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.TBin.Text = this.OFDin.FileName;
            }
        }

        private void CB1_CheckedChanged(object sender, EventArgs e)
        {
            // TopMost follows the check box directly, keeping the window above others while the
            // box is checked.
            this.TopMost = this.CB1.Checked;
        }

        private void Form1_DragEnter(object sender, DragEventArgs e)
        {
            // コントロール内にドラッグされたとき実行される
            // ドラッグされたデータ形式を調べ、ファイルのときはコピーとする
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Copy is offered only for file drops. Any other data gets None, so the drop is
                // refused.
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Only the first dropped path is placed in TBin, and any other dropped paths are ignored.
        /// </summary>
        private void Form1_DragDrop(object sender, DragEventArgs e)
        {
            // コントロール内にドロップされたとき実行される
            // ドロップされたすべてのファイル名を配列に取得する
            string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop);
            // 結果文字列の構築
            this.TBin.Text = fileName[0];

        }

    }

}
