// Stand-in for the host's API (Resto.Front.Api): the types and members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Screens;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.OperationContexts;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    public interface IOperationService
    {
        IReadOnlyList<IDiscountType> GetDiscountTypes();
        IOrder GetOrderById(Guid orderId);
        void AddFlexibleSumDiscount(decimal sum, IDiscountType discountType, IOrder order, ICredentials credentials);
        void ChangeSelectiveDiscount(IReadOnlyList<(Guid, decimal)> sumsByItem, IOrder order, IDiscountType discountType, ICredentials credentials);
        ICredentials AuthenticateByPin(string pin);
        bool IsAdministrator(ICredentials credentials);
    }

    public interface INotificationService
    {
        IObservable<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)> NavigatingToPaymentScreen { get; }
        IObservable<IScreen> ScreenChanged { get; }
    }

    public interface IPluginIntegrationService
    {
        string GetConfigsDirectoryPath();
        IDisposable AddButtonToPluginsMenu(string caption, Action<IViewManager> action);
    }

    public interface IFrontPlugin : IDisposable { }

    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }
        public static INotificationService Notifications { get; set; }
        public static IPluginIntegrationService Integration { get; set; }
    }
}

namespace Resto.Front.Api.Extensions
{
    public static class ViewManagerExtensions
    {
        public static T ShowChooserPopup<T>(this IViewManager viewManager, string title, IReadOnlyList<T> items, Func<T, string> text)
        {
            var index = viewManager.ShowChooserPopup(title, items.Select(text).ToList());
            return index < 0 ? default : items[index];
        }
    }
}

namespace Resto.Front.Api.Data.Common
{
    public interface IProduct
    {
        string Name { get; }
    }

    public interface IService
    {
        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder
    {
        Guid Id { get; }
        IReadOnlyList<IOrderRootItem> Items { get; }
    }

    public interface IOrderRootItem
    {
        Guid Id { get; }
    }

    public interface IOrderProductItem : IOrderRootItem
    {
        IProduct Product { get; }
        decimal Amount { get; }
        decimal ResultSum { get; }
    }

    public interface IOrderCompoundItemComponent
    {
        IProduct Product { get; }
        decimal ResultSum { get; }
    }

    public interface IOrderCompoundItem : IOrderRootItem
    {
        decimal Amount { get; }
        IOrderCompoundItemComponent PrimaryComponent { get; }
        IOrderCompoundItemComponent SecondaryComponent { get; }
    }

    public interface IOrderServiceItem : IOrderRootItem
    {
        IService Service { get; }
        decimal ResultSum { get; }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface IPointOfSale { }

    public interface IDiscountType
    {
        string Name { get; }
        bool Deleted { get; }
        bool IsActive { get; }
        bool CanApplySelectively { get; }
        bool DiscountByFlexibleSum { get; }
    }
}

namespace Resto.Front.Api.Data.Screens
{
    public interface IScreen { }

    public interface IOrderEditScreen : IScreen { }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials { }
}

namespace Resto.Front.Api.OperationContexts
{
    public interface INavigatingToPaymentScreenOperationContext { }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        void ShowOkPopup(string title, string text);
        string ShowKeyboard(string title, string initialText, bool onlyNumbers);
        int ShowChooserPopup(string title, IReadOnlyList<string> items);
    }
}
