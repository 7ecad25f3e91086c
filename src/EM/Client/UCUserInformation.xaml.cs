/*
 * Edits the logged-in user's profile row in t_user through a WPF control. The host must call Init
 * after construction. Init fills the lookup combo boxes and builds the field and interest check
 * boxes from their tables; when a user is logged in, it then loads that user's row and selects the
 * matching items. Changing the country or province reloads the dependent province or city list.
 * Saving reads every control back, joins checked ids into semicolon lists, writes one update
 * statement and raises OnSaveUserCodeOnMain so the host can show the new nickname.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EM.Client.Cls;
using EM.Client.Common;
using System.Data;
using System.Data.OleDb;

namespace EM.Client
{
    /// <summary>
    /// UCUserInformation.xaml 的交互逻辑
    /// </summary>
    public partial class UCUserInformation : UserControl
    {
        /// <summary>
        /// Collects the fid of each check box the user ticks; entries are only ever added, and
        /// UpdateUser reads the check boxes directly instead of this list.
        /// </summary>
        List<string> listMetierArea=new List<string>();
        public UCUserInformation()
        {
            InitializeComponent();
           
        }
        public void Init()
        {
            // Both calls must run before InitUser, because InitUser selects combo values and ticks
            // check boxes that exist only once these calls have filled the controls.
            InitCombobox();
            InitCheckBox();

            //初始化用户信息
            if (!string.IsNullOrEmpty(SysUtil.UserCode)&&SysUtil.IsLogin)
            {
                InitUser();
            }

        }

        #region 修改用户信息
        /// <summary>
        /// Raised after a save with the nickname and user code; the null check in UpdateUser lets
        /// the save work with no subscribers.
        /// </summary>
        public event SaveUserCodeOnMain OnSaveUserCodeOnMain;
        /// <summary>
        /// Reads the row whose fusercode equals SysUtil.UserCode; if no row matches, every control
        /// keeps its current state.
        /// </summary>
        private void InitUser()
        {
            User user = new User();
            DataSet set = user.GetDataSet("t_user", "where fusercode = '" + SqlText(SysUtil.UserCode) + "'");
            if(set.Tables[0].Rows.Count>0)
            {
                txtUserCode.Text = Convert.ToString(set.Tables[0].Rows[0]["fusercode"]);
                txtNickName.Text = Convert.ToString(set.Tables[0].Rows[0]["fnickname"]);
                txtRealName.Text = Convert.ToString(set.Tables[0].Rows[0]["fusername"]);
                txtTel.Text = Convert.ToString(set.Tables[0].Rows[0]["ftelephone"]);
                txtMovebile.Text = Convert.ToString(set.Tables[0].Rows[0]["fmobile"]);
                txtQQ.Text = Convert.ToString(set.Tables[0].Rows[0]["fqq"]);
                txtMsn.Text = Convert.ToString(set.Tables[0].Rows[0]["fmsn"]);
                txtSchool.Text = Convert.ToString(set.Tables[0].Rows[0]["fschool"]);
                txtUnit.Text = Convert.ToString(set.Tables[0].Rows[0]["funit"]);
                txtBlog.Text = Convert.ToString(set.Tables[0].Rows[0]["fblog"]);
                // Lookup ids are read as strings here and applied to the combo boxes only after
                // both check box groups have been ticked.
                string flevel = Convert.ToString(set.Tables[0].Rows[0]["flevel"]);
                string country = Convert.ToString(set.Tables[0].Rows[0]["fcountry"]);
                string province = Convert.ToString(set.Tables[0].Rows[0]["fprovince"]);
                string city = Convert.ToString(set.Tables[0].Rows[0]["fcity"]);
                string type=Convert.ToString(set.Tables[0].Rows[0]["ftype"]);
                string trade = Convert.ToString(set.Tables[0].Rows[0]["ftrade"]);
                string position = Convert.ToString(set.Tables[0].Rows[0]["fposition"]);
                string workinglife = Convert.ToString(set.Tables[0].Rows[0]["fworkinglife"]);
                string record = Convert.ToString(set.Tables[0].Rows[0]["frecord"]);
                string metierarea = Convert.ToString(set.Tables[0].Rows[0]["fmetierarea"]);
                // Stored field lists are fid values joined by semicolons, for example "3;7"; each
                // part is compared with the fid string in each check box's DataContext, so ids
                // with no matching box are ignored.
                string[] arr = null;
                if(!string.IsNullOrEmpty(metierarea))
                {
                    arr = metierarea.Split(';');
                    if(arr!=null)
                    {
                        foreach(string s in arr)
                        {
                            // For each stored id the whole panel is scanned, skipping any child
                            // that is not a CheckBox.
                            foreach(var item in dockPanelMetierArea.Children)
                            {
                                if(item is CheckBox)
                                {
                                    CheckBox cb = (CheckBox)item;
                                    if(s==cb.DataContext.ToString())
                                    {
                                        cb.IsChecked = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Interests are matched the same way against the boxes in dockPanelCare.
                string care = Convert.ToString(set.Tables[0].Rows[0]["fcare"]);
                if (!string.IsNullOrEmpty(care))
                {
                     arr = care.Split(';');
                    if(arr!=null)
                    {
                        foreach(string s in arr)
                        {
                            foreach (var item in dockPanelCare.Children)
                            {
                                if (item is CheckBox)
                                {
                                    CheckBox cb = (CheckBox)item;
                                    if (s == cb.DataContext.ToString())
                                    {
                                        cb.IsChecked = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // A lookup column is applied only when non-empty; SelectedValue matches against
                // the fid column set by SetComboboxItemsSource.
                if (!string.IsNullOrEmpty(flevel))
                {
                    cbLevel.SelectedValue = flevel;
                }
                if (!string.IsNullOrEmpty(country))
                {
                    // Selecting a country reloads the province list filtered by that country, so
                    // province is set after country and city after province to land in the already
                    // filtered lists.
                    cbCountry.SelectedValue = country;
                }
                if (!string.IsNullOrEmpty(province))
                {
                    cbProvence.SelectedValue = province;
                }
                if (!string.IsNullOrEmpty(city))
                {
                    cbCity.SelectedValue = city;
                }
                if (!string.IsNullOrEmpty(type))
                {
                    cbType.SelectedValue = type;
                }
                if (!string.IsNullOrEmpty(trade))
                {
                    cbTrade.SelectedValue = trade;
                }
                if (!string.IsNullOrEmpty(position))
                {
                    cbPosition.SelectedValue = position;
                }
                if (!string.IsNullOrEmpty(workinglife))
                {
                    cbWorkingLife.SelectedValue = workinglife;
                }
                if(!string.IsNullOrEmpty(record))
                {
                    cbRecord.SelectedValue = record;
                }
            }
        }
        #endregion
        #region 初始化复选框
        private void InitCheckBox()
        {
            MetierArea area = new MetierArea();
            // Clearing first keeps repeated Init calls from adding a second set of boxes.
            dockPanelMetierArea.Children.Clear();
            DataSet set = area.GetDataSet("t_metierarea", "");
            for (int i = 0; i < set.Tables[0].Rows.Count;i++ )
            {
                CheckBox cb = new CheckBox();
                // Content shows the name padded with two spaces and DataContext holds the fid as a
                // string; InitUser matches on the fid, while UpdateUser trims the padding to store
                // the names.
                cb.Content = set.Tables[0].Rows[i]["name"].ToString()+"  ";
                cb.DataContext = set.Tables[0].Rows[i]["fid"].ToString();
                cb.IsChecked = false;
                cb.Width = 130;
                cb.Height = 25;
                cb.Click += new RoutedEventHandler(cb_Click);
                dockPanelMetierArea.Children.Add(cb);
            }

            AttributeValue value = new AttributeValue();
            dockPanelCare.Children.Clear();
            // Interest options are the t_attributeValue rows whose faid is 1, laid out like the
            // field boxes but 100 wide.
            DataSet dsetCare = value.GetDataSet("t_attributeValue", "where faid=1");
            for (int i = 0; i < dsetCare.Tables[0].Rows.Count;i++ )
            {
                CheckBox cb = new CheckBox();
                cb.Content = dsetCare.Tables[0].Rows[i]["fvalue"].ToString() + "  ";
                cb.DataContext = dsetCare.Tables[0].Rows[i]["fid"].ToString();
                cb.IsChecked = false;
                cb.Width = 100;
                cb.Height = 25;
                cb.Click+=new RoutedEventHandler(cb_Click);
                dockPanelCare.Children.Add(cb);
            }
        }
        /// <summary>
        /// 复选框单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_Click(object sender,RoutedEventArgs e)
        {
            // Shared by both panels, so ticked interest ids go into the same list as field ids;
            // unticking a box adds nothing.
            CheckBox cb=sender as CheckBox;
            string str;
            if (cb.IsChecked == true)
            {
              str= cb.DataContext.ToString();
              listMetierArea.Add(str);
            }
        }
        #endregion
        #region 初始化下拉列表
        /// <summary>
        /// 初始化下拉列表值
        /// </summary>
        private void InitCombobox()
        {
            // Each lookup table is bound whole; the province and city lists start unfiltered and
            // are narrowed only when a country or province is chosen.
            UserType type=new UserType();
            DataSet set=type.GetDataSet("t_type","");
            SetComboboxItemsSource(set,this.cbType,"name","fid");
            UserLevel level = new UserLevel();
            set = level.GetDataSet("t_level", "");
            SetComboboxItemsSource(set, this.cbLevel, "name", "fid");
            Country country = new Country();
            set = country.GetDataSet("t_country", "");
            SetComboboxItemsSource(set, this.cbCountry, "fname", "fid");
            Provence provence = new Provence();
            set = provence.GetDataSet("t_province", "");
            SetComboboxItemsSource(set, this.cbProvence, "fname", "fid");
            City city = new City();
            set = city.GetDataSet("t_city", "");
            SetComboboxItemsSource(set, this.cbCity, "fname", "fid");
            Trade trade = new Trade();
            set = trade.GetDataSet("t_trade", "");
            SetComboboxItemsSource(set, this.cbTrade, "name", "fid");
            Position position = new Position();
            set = position.GetDataSet("t_position", "");
            SetComboboxItemsSource(set, this.cbPosition, "name", "fid");
            WrokingLife workinglife = new WrokingLife();
            set = workinglife.GetDataSet("t_workinglife", "");
            SetComboboxItemsSource(set, this.cbWorkingLife, "name", "fid");
            Record record = new Record();
            set = record.GetDataSet("t_record", "");
            SetComboboxItemsSource(set,this.cbRecord,"name","fid");
        }

        /// <summary>
        /// Binds the first table's DefaultView, so each item is a row view; displayMemberPath picks
        /// the column shown and selectedValuePath the column that SelectedValue reads and writes.
        /// </summary>
        private void SetComboboxItemsSource(DataSet set,ComboBox cb,string displayMemberPath,string selectedValuePath)
        {
            cb.ItemsSource = set.Tables[0].DefaultView;
            cb.DisplayMemberPath = displayMemberPath;
            cb.SelectedValuePath = selectedValuePath;
        }
        #endregion
        #region 修改用户
        private void UpdateUser()
        {
            User user = new User();
            string usercode = SysUtil.UserCode;
            string nickname = txtNickName.Text;
            string realname = txtRealName.Text;
            string tel=txtTel.Text;
            string mobile = txtMovebile.Text;
            string qq = txtQQ.Text;
            string msn = txtMsn.Text;
            string school=txtSchool.Text;
            string unit = txtUnit.Text;
            string blog = txtBlog.Text;
            int level = 0;
            int country = 0;
            int province = 0;
            int city = 0;
            int type = 0;
            int trade = 0;
            int position=0;
            int workinglife = 0;
            int record = 0;
            string metierArea = "";
            string metierAreaValue = "";
            //获取从事领域
            foreach (var item in dockPanelMetierArea.Children)
            {
                if(item is CheckBox)
                {
                    CheckBox cb = (CheckBox)item;
                    if (cb.IsChecked == true)
                    {
                        metierArea += cb.DataContext.ToString() + ";";
                        metierAreaValue += cb.Content.ToString().Trim() + ";";
                    }
                }
                
            }
            // The last character is dropped only when something was appended, so nothing ticked
            // leaves an empty string.
            if(metierArea!="")
            {
                metierArea = metierArea.Substring(0, metierArea.Length - 1);
            }
            if(metierAreaValue!="")
            {
                metierAreaValue = metierAreaValue.Substring(0, metierAreaValue.Length - 1);
            }
            //获取个人关注
            string care = "";
            string careValue = "";
            foreach(var item in dockPanelCare.Children)
            {
                if(item is CheckBox)
                {
                    CheckBox cb = (CheckBox)item;
                    if (cb.IsChecked == true)
                    {
                        care += cb.DataContext.ToString() + ";";
                        careValue += cb.Content.ToString().Trim() + ";";
                    }
                }
            }
            if(care!="")
            {
                care = care.Substring(0, care.Length - 1);
            }
            if(careValue!="")
            {
                careValue = careValue.Substring(0, careValue.Length - 1);
            }
            // Each lookup stays 0 when nothing is selected, because a null SelectedValue makes
            // ToString throw and the catch keeps the default; the same happens when the value is
            // not an integer.
            try
            {
                level = int.Parse(cbLevel.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                country = int.Parse(cbCountry.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                province = int.Parse(cbProvence.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                city = int.Parse(cbCity.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                type = int.Parse(cbType.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                trade = int.Parse(cbTrade.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                position = int.Parse(cbPosition.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                workinglife = int.Parse(cbWorkingLife.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            try
            {
                record = int.Parse(cbRecord.SelectedValue.ToString());
            }
            catch
            {
                ;
                
            }
            // Sex and age come from the Content text of the selected ComboBoxItem rather than from
            // a bound value.
            ComboBoxItem cbSelectedsex = cbSex.SelectedItem as ComboBoxItem;
            ComboBoxItem cbSelectedAge = cbAge.SelectedItem as ComboBoxItem;
            string sex = cbSelectedsex.Content.ToString();
            string age = cbSelectedAge.Content.ToString();
            // Free text passes through SqlText. Lookup ids are written as numbers, with flevel and
            // ftype quoted and the rest bare. fupdatetime holds DateTime.Now in the current
            // culture's default format.
            string values = "fnickname='" + SqlText(nickname) + "',flevel='" + level + "',ftype='" + type + "',fusername='" + SqlText(realname) + "',fsex='" + SqlText(sex) + "',fage='" + SqlText(age) + "',ftelephone='" + SqlText(tel) + "',fmobile='" + SqlText(mobile) + "',fqq='" + SqlText(qq) + "',fmsn='" + SqlText(msn) + "',funit='"+SqlText(unit)+"', fblog='"+SqlText(blog)+"',fcountry=" + country + ",fprovince=" + province + ",fcity=" + city + ",ftrade=" + trade + ",fposition="+position+",fworkinglife=" + workinglife + ",fmetierarea='" + SqlText(metierArea) + "',fcare='" + SqlText(care) + "',fmetierareavalue='"+SqlText(metierAreaValue)+"',fcarevalue='"+SqlText(careValue)+"',frecord=" + record + ",fschool='" + SqlText(school) + "',fupdatetime='" + DateTime.Now + "'";
            string where = "where fusercode='" + SqlText(usercode) + "'";
            // The where clause limits the update to the logged-in user's row; the success message
            // is shown without checking how many rows changed.
            user.Update("t_user", values, where);
            MessageBox.Show("修改成功！");
            //调用显示用户昵称函数
            if(OnSaveUserCodeOnMain!=null)
            {
                // The nickname is passed as the delegate's username argument.
                OnSaveUserCodeOnMain(nickname,usercode);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string SqlText(string text)
        {
            // Doubles each single quote so the text stays inside a quoted SQL literal, for example
            // O'Neil becomes O''Neil; null becomes an empty string.
            return text == null ? "" : text.Replace("'", "''");
        }
       
        #endregion
        #region 国家、省份、城市联动
        private void cbCountry_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Narrows provinces to rows whose fcountryid equals the chosen fid; the null check
            // skips changes that leave nothing selected, and a non-numeric id would make int.Parse
            // throw.
            if(cbCountry.SelectedValue!=null)
            {
                string countryID=cbCountry.SelectedValue.ToString();
                Provence provence = new Provence();
                DataSet set = provence.GetDataSet("t_province", " where fcountryid=" + int.Parse(countryID));
                SetComboboxItemsSource(set, this.cbProvence, "fname", "fid");
            }
          
        }

        /// <summary>
        /// Same pattern one level down: narrows cities to rows whose fprovinceid equals the chosen
        /// province fid.
        /// </summary>
        private void cbProvence_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(cbProvence.SelectedValue!=null)
            {
                string provinceID = cbProvence.SelectedValue.ToString();
                City city = new City();
                DataSet set = city.GetDataSet("t_city", " where fprovinceid=" + int.Parse(provinceID));
                SetComboboxItemsSource(set, this.cbCity, "fname", "fid");
            }
          
        }
        #endregion
        #region 保存、取消按钮单击事件
        private void btn_InfoOK_Click(object sender, RoutedEventArgs e)
        {
            // Saving goes straight to UpdateUser, which writes whatever the controls currently
            // hold.
            UpdateUser();
        }

        private void btn_InfoCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only blanks the text boxes; combo selections and check boxes keep their
            // values, and nothing is written to the database.
            txtUserCode.Text = "";
            txtNickName.Text = "";
            txtRealName.Text = "";
            txtTel.Text = "";
            txtMovebile.Text = "";
            txtQQ.Text = "";
            txtMsn.Text = "";
            txtSchool.Text = "";
            txtUnit.Text = "";
            txtBlog.Text = "";
            
        }
        #endregion
        #region 委托
        /// <summary>
        /// Signature for OnSaveUserCodeOnMain; UpdateUser passes the nickname as the first argument
        /// and the user code as the second.
        /// </summary>
        public delegate void SaveUserCodeOnMain(string username, string usercode);
        #endregion
    }
}
