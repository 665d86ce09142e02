namespace Workstation.Base
{
    /// <summary>
    /// 配置项类型（Config/ApplicationSettings.xml 中 SettingItem 的 CfgType 属性）
    /// </summary>
    public enum EnumCfgType
    {
        /// <summary>
        /// 应用程序设置
        /// </summary>
        AppSetting = 1,
    }
}
