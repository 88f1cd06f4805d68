/*
 * Base class for view models that raise PropertyChanged by name, by several names at once, or by a
 * lambda naming the property, such as () => Title, which is turned into the string "Title".
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Sydefen.Utils.WpfUtils
{
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public NotificationObject()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied first so a handler removed between the null check and the
            // call cannot lead to a call on null.
            var eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected void RaisePropertyChanged(params string[] propertyNames)
        {
            if (propertyNames == null)
                throw new ArgumentNullException("propertyNames");

            foreach (var name in propertyNames)
                this.RaisePropertyChanged(name);
        }
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            string propertyName = this.ExtractPropertyName<T>(propertyExpression);
            this.RaisePropertyChanged(propertyName);
        }
        /// <summary>
        /// Accepts only a lambda whose body reads an instance property; a null expression, a method
        /// call, a field or a static property each throw ArgumentNullException.
        /// </summary>
        private string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            MemberExpression memberExpression;
            if (propertyExpression == null)
                throw new ArgumentNullException("propertyExpression");

            memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
                throw new ArgumentNullException("propertyExpression");

            var property =
            memberExpression.Member as PropertyInfo;

            if (property == null)
                throw new ArgumentNullException("propertyExpression");

            // Passing true also finds non-public getters, so a property with a private getter is
            // still accepted.
            var getMethod = property.GetGetMethod(true);

            if (getMethod.IsStatic)
                throw new ArgumentNullException("propertyExpression");

            return memberExpression.Member.Name;
        }
    }
}
