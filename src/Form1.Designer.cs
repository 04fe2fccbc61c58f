using System.ComponentModel;
using System.Windows.Forms;

namespace LorbeNex
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label1 = new System.Windows.Forms.Label();
            OutputDeviceComboBox = new System.Windows.Forms.ComboBox();
            StartButton = new System.Windows.Forms.Button();
            StopButton = new System.Windows.Forms.Button();
            InputDeviceComboBox = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            textBox1 = new System.Windows.Forms.TextBox();
            timer1 = new System.Windows.Forms.Timer(components);
            btnStartConnection = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(65, 56);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(240, 32);
            label1.TabIndex = 0;
            label1.Text = "Select Output Device";
            // 
            // OutputDeviceComboBox
            // 
            OutputDeviceComboBox.FormattingEnabled = true;
            OutputDeviceComboBox.Location = new System.Drawing.Point(311, 56);
            OutputDeviceComboBox.Name = "OutputDeviceComboBox";
            OutputDeviceComboBox.Size = new System.Drawing.Size(756, 40);
            OutputDeviceComboBox.TabIndex = 1;
            // 
            // StartButton
            // 
            StartButton.Location = new System.Drawing.Point(65, 184);
            StartButton.Name = "StartButton";
            StartButton.Size = new System.Drawing.Size(150, 46);
            StartButton.TabIndex = 2;
            StartButton.Text = "Start";
            StartButton.UseVisualStyleBackColor = true;
            StartButton.Click += StartButton_Click;
            // 
            // StopButton
            // 
            StopButton.Location = new System.Drawing.Point(917, 184);
            StopButton.Name = "StopButton";
            StopButton.Size = new System.Drawing.Size(150, 46);
            StopButton.TabIndex = 3;
            StopButton.Text = "Stop";
            StopButton.UseVisualStyleBackColor = true;
            StopButton.Click += StopButton_Click;
            // 
            // InputDeviceComboBox
            // 
            InputDeviceComboBox.FormattingEnabled = true;
            InputDeviceComboBox.Location = new System.Drawing.Point(311, 110);
            InputDeviceComboBox.Name = "InputDeviceComboBox";
            InputDeviceComboBox.Size = new System.Drawing.Size(756, 40);
            InputDeviceComboBox.TabIndex = 5;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(65, 110);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(220, 32);
            label2.TabIndex = 4;
            label2.Text = "Select Input Device";
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(65, 257);
            textBox1.Multiline = true;
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(1002, 312);
            textBox1.TabIndex = 6;
            // 
            // btnStartConnection
            // 
            btnStartConnection.Location = new System.Drawing.Point(382, 184);
            btnStartConnection.Name = "btnStartConnection";
            btnStartConnection.Size = new System.Drawing.Size(356, 46);
            btnStartConnection.TabIndex = 7;
            btnStartConnection.Text = "Start WS connection";
            btnStartConnection.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1113, 581);
            Controls.Add(btnStartConnection);
            Controls.Add(textBox1);
            Controls.Add(InputDeviceComboBox);
            Controls.Add(label2);
            Controls.Add(StopButton);
            Controls.Add(StartButton);
            Controls.Add(OutputDeviceComboBox);
            Controls.Add(label1);
            Name = "Form1";
            Text = "Form1";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label label1;
        private ComboBox OutputDeviceComboBox;
        private Button StartButton;
        private Button StopButton;
        private ComboBox InputDeviceComboBox;
        private Label label2;
        private TextBox textBox1;
        private System.Windows.Forms.Timer timer1;
        private Button btnStartConnection;
    }
}
