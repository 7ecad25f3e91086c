namespace EM.Client
{
    /// <summary>
    /// 操作模块
    /// </summary>
    public enum SysLogModel
    {
        /// <summary>
        /// 首页
        /// </summary>
        Home,
        /// <summary>
        /// 知识宝库
        /// </summary>
        Doc,
        /// <summary>
        /// 我的收藏
        /// </summary>
        Store,
        /// <summary>
        /// 下载管理
        /// </summary>
        Download,
        /// <summary>
        /// 热门精选
        /// </summary>
        Hot,
        /// <summary>
        /// 最近更新
        /// </summary>
        RecentUpdate,
        /// <summary>
        /// 精华推荐
        /// </summary>
        Recommend,
        /// <summary>
        /// 信息反馈
        /// </summary>
        Info,
        /// <summary>
        /// 更换主题
        /// </summary>
        ChangeSkin,
        /// <summary>
        /// 用户登录
        /// </summary>
        Login,
        /// <summary>
        /// 注册账号
        /// </summary>
        Regist,
        /// <summary>
        /// 个人中心
        /// </summary>
        PersonalCenter,
        /// <summary>
        /// 用户设置
        /// </summary>
        Setting,
        /// <summary>
        /// 检查更新
        /// </summary>
        Check,
        /// <summary>
        /// 关于我们
        /// </summary>
        AboutUs,
        /// <summary>
        /// 在线帮助
        /// </summary>
        Help
    }
    /// <summary>
    /// 操作动作
    /// </summary>
    public enum MyAction
    { 
        /// <summary>
        /// 检索
        /// </summary>
        检索,
        /// <summary>
        /// 收藏
        /// </summary>
        收藏,
        /// <summary>
        /// 下载
        /// </summary>
        下载,
        /// <summary>
        /// 顶一下
        /// </summary>
        顶一下,
        /// <summary>
        /// 踩一下
        /// </summary>
        踩一下,
        /// <summary>
        /// 查看
        /// </summary>
        查看,
        /// <summary>
        /// 返回
        /// </summary>
        返回,
        /// <summary>
        /// 删除
        /// </summary>
        删除
    }
    /// <summary>
    /// 结果状态
    /// </summary>
    public enum Result
    { 
        /// <summary>
        /// 成功
        /// </summary>
        成功,
        /// <summary>
        /// 失败
        /// </summary>
        失败
    }
    /// <summary>
    /// 操作模块
    /// </summary>
    public enum SysModel
    {
        /// <summary>
        /// 首页
        /// </summary>
        系统首页,
        /// <summary>
        /// 知识宝库
        /// </summary>
        知识宝库,
        /// <summary>
        /// 我的收藏
        /// </summary>
        我的收藏,
        /// <summary>
        /// 下载管理
        /// </summary>
        下载管理,
        /// <summary>
        /// 热门精选
        /// </summary>
        热门精选,
        /// <summary>
        /// 最近更新
        /// </summary>
        最近更新,
        /// <summary>
        /// 精华推荐
        /// </summary>
        精华推荐,
        /// <summary>
        /// 信息反馈
        /// </summary>
        信息反馈,
        /// <summary>
        /// 更换主题
        /// </summary>
        换肤,
        /// <summary>
        /// 用户登录
        /// </summary>
        系统登录,
        /// <summary>
        /// 注册账号
        /// </summary>
        注册账号,
        /// <summary>
        /// 个人中心
        /// </summary>
        个人中心,
        /// <summary>
        /// 用户设置
        /// </summary>
        用户设置,
        /// <summary>
        /// 检查更新
        /// </summary>
        检查更新,
        /// <summary>
        /// 关于我们
        /// </summary>
        关于我们,
        /// <summary>
        /// 在线帮助
        /// </summary>
        在线帮助
    }
    /// <summary>
    /// 资源标记
    /// </summary>
    public enum Resource
    { 
        
        /// <summary>
        /// 关键字检索
        /// </summary>
        关键字检索,
        /// <summary>
        /// 按属性检索
        /// </summary>
        按属性检索
        
    }
}
