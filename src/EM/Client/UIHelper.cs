using System.Windows;
using System.Windows.Media;

namespace EM.Client
{
    public static class UIHelper
    {
        /// <summary> 
        /// 找父级元素
        /// </summary> 
        /// <typeparam name="T"></typeparam> 
        /// <param name="child"></param> 
        /// <returns></returns> 
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            //get parent item 
            DependencyObject parentObject = GetParentObject(child);

            //we've reached the end of the tree 
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for 
            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return TryFindParent<T>(parentObject);
        }
        /// <summary> 
        /// 找到某个点的元素
        /// </summary> 
        /// <typeparam name="T"></typeparam> 
        /// <param name="reference"></param> 
        /// <param name="point"></param> 
        /// <returns></returns> 
        public static T TryFindFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
        {
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;
            if (element == null) return null;
            else if (element is T) return (T)element;
            else return TryFindParent<T>(element);
        }
        #region GetParentObject
        /// <summary>
        /// 递归遍历获得父级元素
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null) return null;

            //handle content elements separately 
            ContentElement contentElement = child as ContentElement;
            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null) return parent;

                FrameworkContentElement fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }
            //also try searching for parent in framework elements (such as DockPanel, etc) 
            FrameworkElement frameworkElement = child as FrameworkElement;
            if (frameworkElement != null)
            {
                DependencyObject parent = frameworkElement.Parent;
                if (parent != null) return parent;
            }
            //if it's not a ContentElement, rely on VisualTreeHelper 
            return VisualTreeHelper.GetParent(child);
        }
        #endregion
    }
}
