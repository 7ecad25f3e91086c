/*
 * Shows the current user's profile in a window: the constructor loads the t_user row for
 * SysUtil.UserCode and copies its columns into text boxes. InitCombobox and SetComboboxItemsSource
 * bind eight lookup tables to combo boxes, each showing the name column with fid as the selected
 * value. Loading the window focuses the nickname box, and one button closes the window.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace EM.Client
{
    /// <summary>
    /// PersonalCenterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PersonalCenterWindow : System.Windows.Window
    {
        /// <summary>
        /// Overwritten by the constructor's query before it is used.
        /// </summary>
        System.Data.DataSet ds = new System.Data.DataSet();
        EM.Client.Cls.User user = new EM.Client.Cls.User();


        public PersonalCenterWindow()
        {
            this.InitializeComponent();

            // The user code is placed inside a quoted SQL where clause with single quotes doubled,
            // so ab'c becomes ab''c; a null code becomes an empty string and matches only a user
            // whose code is empty.
            ds = user.GetDataSet("t_user", "where fusercode = '"+ (Common.SysUtil.UserCode ?? "").Replace("'", "''") +"'");
            // If no row matches, every box stays empty and no checkboxes are added.
            if (ds.Tables[0].Rows.Count > 0)
            {
                txtUserCode.Text = Convert.ToString(ds.Tables[0].Rows[0]["fusercode"]);
                txtNickName.Text = Convert.ToString(ds.Tables[0].Rows[0]["fnickname"]);
                txtRealName.Text = Convert.ToString(ds.Tables[0].Rows[0]["fusername"]);
                txtTel.Text = Convert.ToString(ds.Tables[0].Rows[0]["ftelephone"]);
                txtMovebile.Text = Convert.ToString(ds.Tables[0].Rows[0]["fmobile"]);
                txtQQ.Text = Convert.ToString(ds.Tables[0].Rows[0]["fqq"]);
                txtMsn.Text = Convert.ToString(ds.Tables[0].Rows[0]["fmsn"]);
                txtSchool.Text = Convert.ToString(ds.Tables[0].Rows[0]["fschool"]);
                txtUnit.Text = Convert.ToString(ds.Tables[0].Rows[0]["funit"]);
                txtBlog.Text = Convert.ToString(ds.Tables[0].Rows[0]["fblog"]);

                // Adds ten checked boxes labelled test0 through test9 to dockPanel1.
                for (int i = 0; i < 10; i++)
                {
                    CheckBox cb = new CheckBox();
                    cb.Content = "test"+i.ToString();
                    cb.IsChecked = true;
                    dockPanel1.Children.Add(cb);
                }

                // Writes the label of each checkbox in dockPanel1 to the console; the type check
                // skips any other child element.
                foreach (UIElement u in dockPanel1.Children)
                {
                    if (u is CheckBox)
                    {
                        CheckBox cb0 = (CheckBox)u;
                        Console.WriteLine(cb0.Content.ToString());
                    }
                }
            }
        }


        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Puts the cursor in the nickname box once the window has loaded.
            txtNickName.Focus();
        }

        private void button4_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void button3_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }




        /// <summary>
        /// Each lookup is fetched with an empty where clause, so whole tables are loaded; the local
        /// ds hides the field of the same name and is reused for every table.
        /// </summary>
        private void InitCombobox()
        {
            EM.Client.Cls.UserType ut = new EM.Client.Cls.UserType();
            DataSet ds = ut.GetDataSet("t_type", "");
            this.SetComboboxItemsSource(ds, cbType, "name", "fid");

            EM.Client.Cls.UserLevel ul = new EM.Client.Cls.UserLevel();
            ds = ul.GetDataSet("t_level", "");
            this.SetComboboxItemsSource(ds, cbLevel, "name", "fid");

            EM.Client.Cls.Country ct = new EM.Client.Cls.Country();
            ds = ct.GetDataSet("t_country", "");
            this.SetComboboxItemsSource(ds, cbCountry, "name", "fid");

            EM.Client.Cls.Trade tra = new EM.Client.Cls.Trade();
            ds = tra.GetDataSet("t_trade", "");
            this.SetComboboxItemsSource(ds, cbTrade, "name", "fid");

            EM.Client.Cls.Position pos = new EM.Client.Cls.Position();
            ds = pos.GetDataSet("t_position", "");
            this.SetComboboxItemsSource(ds, cbPosition, "name", "fid");

            EM.Client.Cls.WrokingLife wp = new EM.Client.Cls.WrokingLife();
            ds = wp.GetDataSet("t_workinglife", "");
            this.SetComboboxItemsSource(ds, cbWorkingLife, "name", "fid");

            EM.Client.Cls.MetierArea ma = new EM.Client.Cls.MetierArea();
            ds = ma.GetDataSet("t_metierarea", "");
            this.SetComboboxItemsSource(ds, cbArea, "name", "fid");

            EM.Client.Cls.Record re = new EM.Client.Cls.Record();
            ds = re.GetDataSet("t_record", "");
            this.SetComboboxItemsSource(ds, cbRecord, "name", "fid");


        }

        /// <summary>
        /// Binds the first table's default view, so each row becomes one item, and a DataSet with
        /// no tables throws here; DisplayMemberPath and SelectedValuePath name columns of that
        /// view.
        /// </summary>
        private void SetComboboxItemsSource(DataSet set, ComboBox cb, string displayMemberPath, string selectedValuePath)
        {
            cb.ItemsSource = set.Tables[0].DefaultView;
            cb.DisplayMemberPath = displayMemberPath;
            cb.SelectedValuePath = selectedValuePath;
        }

        private void cbCountry_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        private void cbProvence_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }




    }
}
