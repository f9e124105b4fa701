using System;
using Brivivel.UI.Views;

namespace Brivivel.UI.ViewManagement
{
    /// <summary>
    /// Creates a new view for the ViewTypes that are opened by type; any other type throws.
    /// </summary>
    public class ViewFactory
    {
        public static ViewFactory Instance { get; } = new ViewFactory();

        public IView CreateView(ViewType type)
        {
            switch (type)
            {
                case ViewType.SaveDataListView_Start:
                    return new SaveDataListView(load: false);
                case ViewType.SaveDataListView_Load:
                    return new SaveDataListView(load: true);
                case ViewType.PlayerBrowseView:
                    return new PlayerBrowseView();
                case ViewType.SystemView:
                    return new SystemView();
                default:
                    throw new Exception("Invalid ViewType");
            }
        }
    }
}
