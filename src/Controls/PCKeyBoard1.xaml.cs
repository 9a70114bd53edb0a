/*
 * An on-screen keyboard window that types into one TextBox. Clicks from its buttons reach one
 * handler, which edits the TextBox's Text based on the clicked button's Name, or else appends the
 * button's Content. Each property setter raises NotifyPropertyChanged, and UserControl_Loaded
 * makes the window its own DataContext, so bindings follow mode, title and Tips. On activation the
 * window is placed beside its input. Deactivation and the OK key hide it instead of closing it, so
 * the same instance can be shown again.
 */
namespace JalroDor.Controls {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// PCKeyBoard
    /// </summary>
    public partial class PCKeyBoard1 : JalroDor.Windows.NewWindow {
        
        
        private System.Windows.Controls.TextBox m_input;
        
        private int m_mode;
        
        private string m_title;
        
        private string m_Tips;
        
        public decimal cnum;
        
        public virtual System.Windows.Controls.TextBox input {
            get {
                return this.m_input;
            }
            set {
                this.m_input = value;
                this.NotifyPropertyChanged("input");
            }
        }
        
        /// <summary>
        /// Keyboard layer: keytrans toggles between 1 and 2, and keylet toggles between 2 and 3.
        /// </summary>
        public virtual int mode {
            get {
                return this.m_mode;
            }
            set {
                this.m_mode = value;
                this.NotifyPropertyChanged("mode");
            }
        }
        
        public virtual string title {
            get {
                return this.m_title;
            }
            set {
                this.m_title = value;
                this.NotifyPropertyChanged("title");
            }
        }
        
        public virtual string Tips {
            get {
                return this.m_Tips;
            }
            set {
                this.m_Tips = value;
                this.NotifyPropertyChanged("Tips");
            }
        }
        
        /// <summary>
        /// A control that is not a TextBox makes the cast throw, and a null argument leaves input
        /// null.
        /// </summary>
        public PCKeyBoard1(System.Windows.Controls.Control input) {
            this.InitializeComponent();
            this.input = ((System.Windows.Controls.TextBox)(input));
        }

        public PCKeyBoard1()
        {
            this.InitializeComponent();
        }
        
        private void PCKeyBoard_Activated(object sender, EventArgs e) {
            // Shown again after each Hide, so it is placed beside its input every time.
            if ((this.input != null)) {
                this.AjustPoint();
            }
        }
        
        private void PCKeyBoard_Deactivated(object sender, EventArgs e) {
            this.Hide();
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // DragMove lets the user move the window by pressing the left button on any area that
            // child controls do not handle.
            this.DragMove();
        }
        
        private void LayoutRoot_Click(object sender, RoutedEventArgs e) {
            // Clicks from nested buttons bubble up here, and OriginalSource is the button actually
            // pressed; other sources are ignored.
            Button obj = e.OriginalSource as Button;
            if ((obj != null)) {
                string name = obj.Name;
                // A button with null Content would throw here before any key is handled.
                string content = obj.Content.ToString();
                // With no input, only keys that change mode or hide the window go on; keylet
                // checks input again because in mode 1 it types.
                if ((this.input == null) && (name != "keyOk") && (name != "keytrans") && (name != "keylet")) {
                    return;
                }
                switch (name)
                {
                    case "keybackspace":
                        if (string.IsNullOrEmpty(this.input.Text))
                        {
                            return;
                        }
                        // For example, "ab" becomes "a", and a one-character text becomes empty.
                        if ((this.input.Text.Length > 1))
                        {
                            this.input.Text = this.input.Text.Substring(0, (this.input.Text.Length - 1));
                        }
                        else
                        {
                            this.input.Text = string.Empty;
                        }
                        return;
                    case "keyclear":
                        this.input.Clear();
                        return;
                    case "keyOk":
                        this.PCKeyBoard_Deactivated(null, null);
                        return;
                    case "keyblank":
                        // The space is always added at the end, whatever the caret position.
                        this.input.Text = (this.input.Text + " ");
                        return;
                    case "keytrans":
                        if ((this.mode == 1))
                        {
                            this.mode = 2;
                        }
                        else
                        {
                            this.mode = 1;
                        }
                        return;
                    case "keylet":
                        if ((this.mode == 2))
                        {
                            this.mode = 3;
                        }
                        else
                        {
                            // In mode 1, keylet behaves as an ordinary key and appends its own
                            // Content.
                            if ((this.mode == 3))
                            {
                                this.mode = 2;
                            }
                            else if ((this.input != null))
                            {
                                this.input.Text = (this.input.Text + content);
                            }
                        }
                        return;
                    default:
                        // Every other button types its label, so a button whose Content is "7"
                        // appends "7".
                        this.input.Text = (this.input.Text + content);
                        return;
                }
            }
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            this.DataContext = this;
            // mode is reset to 1 on each load, so the first layer shows regardless of an earlier
            // value.
            this.mode = 1;
        }
        
        private void AjustPoint() {
            // The screen position of the input's top-left corner places the window to its right,
            // with the window's bottom aligned to the input's bottom.
            Point p1 = this.input.PointToScreen(new System.Windows.Point(0, 0));
            // Example: an input at (100,200) that is 150 wide and 30 high, with a 300-high
            // keyboard, gives Left 250 and Top 200-300+30 = -70.
            Point p = new System.Windows.Point((p1.X + this.input.ActualWidth), (p1.Y
                            - this.ActualHeight + this.input.ActualHeight));
            this.Left = p.X;
            this.Top = p.Y;
        }
    }
}
