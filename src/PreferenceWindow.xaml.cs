/*
 * Dialog that loads the file-list affixes, the removal regex and the auto-close flag from the
 * registry into its controls. It writes them all back only when OK is clicked, so cancelling or
 * closing leaves the stored settings unchanged.
 */
using System;
using System.Windows;

namespace PathCreator
{
    public partial class PreferenceWindow : Window
    {
        public PreferenceWindow()
        {
            InitializeComponent();

            // 現在の設定を表示
            this.txtFirstStartCharOfFiles.Text = PathCreatorRegistry.FirstStartCharOfFiles;
            this.txtFirstEndCharOfFiles.Text = PathCreatorRegistry.FirstEndCharOfFiles;
            this.txtSecondStartCharOfFiles.Text = PathCreatorRegistry.SecondStartCharOfFiles;
            this.txtSecondEndCharOfFiles.Text = PathCreatorRegistry.SecondEndCharOfFiles;
            this.txtRemoveCharByRegex.Text = PathCreatorRegistry.RemoveCharByRegex;
            this.cbxAutoClose.IsChecked = PathCreatorRegistry.IsAutoClose;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // レジストリを更新
            PathCreatorRegistry.FirstStartCharOfFiles = this.txtFirstStartCharOfFiles.Text;
            PathCreatorRegistry.FirstEndCharOfFiles = this.txtFirstEndCharOfFiles.Text;
            PathCreatorRegistry.SecondStartCharOfFiles = this.txtSecondStartCharOfFiles.Text;
            PathCreatorRegistry.SecondEndCharOfFiles = this.txtSecondEndCharOfFiles.Text;
            PathCreatorRegistry.RemoveCharByRegex = this.txtRemoveCharByRegex.Text;
            // IsChecked is a nullable bool; comparing it to true turns the indeterminate null
            // state into false.
            PathCreatorRegistry.IsAutoClose = this.cbxAutoClose.IsChecked == true;

            // Setting DialogResult closes the dialog and makes ShowDialog return true to the
            // caller.
            this.DialogResult = true;
        }
    }
}
