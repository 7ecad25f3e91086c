namespace EM.Client
{
    /// <summary>
    /// 列表项（图标、显示名称、标识、附加信息）
    /// </summary>
    public class PropertyNodeItem
    {
        public string Icon { get; set; }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public string EditIcon { get; set; }
    }
}
