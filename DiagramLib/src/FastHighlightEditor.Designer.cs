namespace DiagramLib
{
    partial class FastHighlightEditor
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FastHighlightEditor));
            this.imageListEditor = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListEditor
            // 
            this.imageListEditor.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEditor.ImageStream")));
            this.imageListEditor.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListEditor.Images.SetKeyName(0, "command.png");
            this.imageListEditor.Images.SetKeyName(1, "Funktion.png");
            this.imageListEditor.Images.SetKeyName(2, "constant.png");
            // 
            // FastHighlightEditor
            // 
            this.AutoScrollMinSize = new System.Drawing.Size(27, 14);
            this.Name = "FastHighlightEditor";
            this.Size = new System.Drawing.Size(550, 450);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FastHighlightEditor_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
