using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;

namespace WorkItemVisualization.Controls.QueryEditorControl
{
    partial class QueryEditorControl : UserControl
    {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        QueryBuilderControl queryBuilderControl;
        private System.Windows.Forms.ToolStrip queryBuilderToolStrip;
        private System.Windows.Forms.GroupBox queryBuilderGroupBox;
        private System.Windows.Forms.ToolStripComboBox queryTypeComboBox;
        private System.Windows.Forms.ToolStripButton toolStripRunButton;
        private System.Windows.Forms.ToolStripButton toolStripDeleteClauseButton;
        private System.Windows.Forms.ToolStripButton toolStripGroupClauseButton;
        private System.Windows.Forms.ToolStripButton toolStripUngroupClauseButton;
        private ToolStripButton toolStripColumnOptionsButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (_toolbarImageList != null) _toolbarImageList.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.queryBuilderControl = new QueryBuilderControl();
            this.queryBuilderToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripRunButton = new System.Windows.Forms.ToolStripButton();
            this.queryTypeComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripDeleteClauseButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripGroupClauseButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripUngroupClauseButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripColumnOptionsButton = new System.Windows.Forms.ToolStripButton();
            this.queryBuilderGroupBox = new System.Windows.Forms.GroupBox();
            this.queryBuilderToolStrip.SuspendLayout();
            this.queryBuilderGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // queryBuilderControl
            // 
            this.queryBuilderControl.AutoSize = true;
            this.queryBuilderControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.queryBuilderControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queryBuilderControl.LinkingOptionsCollapsed = false;
            this.queryBuilderControl.Location = new System.Drawing.Point(3, 16);
            this.queryBuilderControl.MaximumPreferredHeight = 0;
            this.queryBuilderControl.Name = "queryBuilderControl";
            this.queryBuilderControl.QueryType = Microsoft.TeamFoundation.WorkItemTracking.Client.QueryType.List;
            this.queryBuilderControl.Size = new System.Drawing.Size(930, 502);
            this.queryBuilderControl.TabIndex = 0;
            // 
            // queryBuilderToolStrip
            // 
            this.queryBuilderToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.queryBuilderToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripRunButton,
            this.queryTypeComboBox,
            this.toolStripDeleteClauseButton,
            this.toolStripGroupClauseButton,
            this.toolStripUngroupClauseButton,
            this.toolStripColumnOptionsButton});
            this.queryBuilderToolStrip.Location = new System.Drawing.Point(0, 0);
            this.queryBuilderToolStrip.Name = "queryBuilderToolStrip";
            this.queryBuilderToolStrip.Size = new System.Drawing.Size(936, 25);
            this.queryBuilderToolStrip.TabIndex = 1;
            this.queryBuilderToolStrip.Text = "toolStrip1";
            // 
            // toolStripRunButton
            // 
            this.toolStripRunButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRunButton.Name = "toolStripRunButton";
            this.toolStripRunButton.Size = new System.Drawing.Size(32, 22);
            this.toolStripRunButton.Text = "Run";
            this.toolStripRunButton.Click += new System.EventHandler(this.toolStripRunButton_Click_1);
            // 
            // queryTypeComboBox
            // 
            this.queryTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.queryTypeComboBox.DropDownWidth = 250;
            this.queryTypeComboBox.Items.AddRange(new object[] {
            "Flat List (Default)",
            "Work Items and Direct Links",
            "Tree of Work Items"});
            this.queryTypeComboBox.Name = "queryTypeComboBox";
            this.queryTypeComboBox.Size = new System.Drawing.Size(170, 25);
            this.queryTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.queryTypeComboBox_SelectedIndexChanged);
            // 
            // toolStripDeleteClauseButton
            // 
            this.toolStripDeleteClauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDeleteClauseButton.Name = "toolStripDeleteClauseButton";
            this.toolStripDeleteClauseButton.Size = new System.Drawing.Size(95, 22);
            this.toolStripDeleteClauseButton.Text = "Delete Clause(s)";
            this.toolStripDeleteClauseButton.Click += new System.EventHandler(this.toolStripDeleteClauseButton_Click_1);
            // 
            // toolStripGroupClauseButton
            // 
            this.toolStripGroupClauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripGroupClauseButton.Name = "toolStripGroupClauseButton";
            this.toolStripGroupClauseButton.Size = new System.Drawing.Size(95, 22);
            this.toolStripGroupClauseButton.Text = "Group Clause(s)";
            this.toolStripGroupClauseButton.Click += new System.EventHandler(this.toolStripGroupClauseButton_Click_1);
            // 
            // toolStripUngroupClauseButton
            // 
            this.toolStripUngroupClauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripUngroupClauseButton.Name = "toolStripUngroupClauseButton";
            this.toolStripUngroupClauseButton.Size = new System.Drawing.Size(109, 22);
            this.toolStripUngroupClauseButton.Text = "Ungroup Clause(s)";
            this.toolStripUngroupClauseButton.Click += new System.EventHandler(this.toolStripUngroupClauseButton_Click_1);
            // 
            // toolStripColumnOptionsButton
            // 
            this.toolStripColumnOptionsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripColumnOptionsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripColumnOptionsButton.Name = "toolStripColumnOptionsButton";
            this.toolStripColumnOptionsButton.Size = new System.Drawing.Size(99, 22);
            this.toolStripColumnOptionsButton.Text = "Column Options";
            this.toolStripColumnOptionsButton.Click += new System.EventHandler(this.toolStripColumnOptionsButton_Click_1);
            // 
            // queryBuilderGroupBox
            // 
            this.queryBuilderGroupBox.Controls.Add(this.queryBuilderControl);
            this.queryBuilderGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queryBuilderGroupBox.Location = new System.Drawing.Point(0, 25);
            this.queryBuilderGroupBox.Name = "queryBuilderGroupBox";
            this.queryBuilderGroupBox.Size = new System.Drawing.Size(936, 521);
            this.queryBuilderGroupBox.TabIndex = 2;
            this.queryBuilderGroupBox.TabStop = false;
            this.queryBuilderGroupBox.Text = "Query Builder";
            // 
            // QueryEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.queryBuilderGroupBox);
            this.Controls.Add(this.queryBuilderToolStrip);
            this.Name = "QueryEditorControl";
            this.Size = new System.Drawing.Size(936, 546);
            this.queryBuilderToolStrip.ResumeLayout(false);
            this.queryBuilderToolStrip.PerformLayout();
            this.queryBuilderGroupBox.ResumeLayout(false);
            this.queryBuilderGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
