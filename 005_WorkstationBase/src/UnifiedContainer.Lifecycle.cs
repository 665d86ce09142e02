/*
 * Lifecycle hooks for the base container. On load, it sets up the combo-box tooltips and calls
 * UIFuns.SetControls. Whenever it becomes visible, it asks the nearest ancestor with an
 * IsInitialized property which refresh to run and passes that to the overridable
 * RefreshComponents. Subclasses put their per-tab setup in that override.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;
using System.Reflection;
using Fennemex.Component.Controls;

namespace Workstation.Base
{
    /// <summary>
    /// 正常加载时，执行OnLoad方法；外层tab页先加载且显示时，如果有子menu未加载，会加载第一个tab页产生的数据。
    /// 加载完成后再切一次tab页执行OnVisibleChanged方法。tab页隐藏时执行，可能不用处理
    /// </summary>
    public partial class UnifiedContainer : UserControl
    {
        public Action<bool> DisplayShadowLayer;
        protected FennemexEntities _MyEntities;
        public UnifiedContainer()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises the Load event, so Load subscribers do not run in the designer;
            // the tooltip and control setup below still do.
            if (!this.DesignMode)
            {
                base.OnLoad(e);
            }
            this.setComboBoxTooltips();
            Fennemex.Component.UIFuns.SetControls(this, 0.75f, false);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible && !this.Disposing)  //当容器最外层container切到在前面显示，再切到后面显示没有执行onload的容器时，应对其初始化一次
            {
                // The outer container (004's main window) is found by its IsInitialized property, so 005
                // does not name a 004 type.
                Control targets = this.Parent;
                while (targets != null && targets.GetType().GetProperty("IsInitialized") == null) targets = targets.Parent;
                if (targets != null)
                {
                    System.Reflection.PropertyInfo property = targets.GetType().GetProperty("IsInitialized");
                    // The ancestor's IsInitialized must return an int, because the boxed value is
                    // unboxed directly. A value of 1 requests a refresh with data, 2 requests one
                    // without reloading data, and any other value leaves the container untouched.
                    int tag = (int)property.GetValue(targets, null);
                    if (tag == 1)
                    {
                        RefreshComponents(true);
                    }
                    else if (tag == 2)
                    {
                        RefreshComponents(false);
                    }
                }
            }
        }

        /// <param name="refreshData">true时，要刷新数据；tab切换时，可根据实际情况执行初始化操作，比如上次选择的项</param>
        protected virtual void RefreshComponents(bool refreshData)
        {

        }
    }
}
