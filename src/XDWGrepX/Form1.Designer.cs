namespace XDWGrepX
{
    partial class Form1
    {
        private System.Windows.Forms.TextBox TBReg;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button BT1;
        private System.Windows.Forms.OpenFileDialog OFDin;
        private System.Windows.Forms.TextBox TBin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button BTRef;
        private System.Windows.Forms.CheckBox CB1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ProgressBar PBar1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TBReg = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BT1 = new System.Windows.Forms.Button();
            this.OFDin = new System.Windows.Forms.OpenFileDialog();
            this.TBin = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.BTRef = new System.Windows.Forms.Button();
            this.CB1 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.PBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TBReg
            // 
            this.TBReg.Location = new System.Drawing.Point(80, 24);
            this.TBReg.Name = "TBReg";
            this.TBReg.Size = new System.Drawing.Size(192, 19);
            this.TBReg.TabIndex = 4;
            this.TBReg.Text = "";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "検索文字列";
            // 
            // BT1
            // 
            this.BT1.Location = new System.Drawing.Point(176, 192);
            this.BT1.Name = "BT1";
            this.BT1.Size = new System.Drawing.Size(104, 48);
            this.BT1.TabIndex = 10;
            this.BT1.Text = "検索開始";
            this.BT1.Click += new System.EventHandler(this.BT1_Click);
            // 
            // TBin
            // 
            this.TBin.Location = new System.Drawing.Point(80, 24);
            this.TBin.Name = "TBin";
            this.TBin.Size = new System.Drawing.Size(192, 19);
            this.TBin.TabIndex = 1;
            this.TBin.Text = "";
            this.TBin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(8, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "検索文書";
            // 
            // BTRef
            // 
            this.BTRef.Location = new System.Drawing.Point(208, 56);
            this.BTRef.Name = "BTRef";
            this.BTRef.Size = new System.Drawing.Size(56, 24);
            this.BTRef.TabIndex = 11;
            this.BTRef.Text = "参照";
            this.BTRef.Click += new System.EventHandler(this.BTRef_Click);
            // 
            // CB1
            // 
            this.CB1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.CB1.Location = new System.Drawing.Point(40, 200);
            this.CB1.Name = "CB1";
            this.CB1.Size = new System.Drawing.Size(96, 24);
            this.CB1.TabIndex = 12;
            this.CB1.Text = "常に前面";
            this.CB1.CheckedChanged += new System.EventHandler(this.CB1_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PBar1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.TBin);
            this.groupBox1.Controls.Add(this.BTRef);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 96);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            // 
            // PBar1
            // 
            this.PBar1.Location = new System.Drawing.Point(8, 56);
            this.PBar1.Name = "PBar1";
            this.PBar1.Size = new System.Drawing.Size(192, 24);
            this.PBar1.TabIndex = 12;
            this.PBar1.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.TBReg);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(8, 112);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(280, 72);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            // 
            // Form1
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(292, 253);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CB1);
            this.Controls.Add(this.BT1);
            this.Name = "Form1";
            this.Text = "XDWGrepX v1.01";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
