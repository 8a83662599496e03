// Stand-in for the front program (the host): it keeps its data in plain form, runs the plug-in on
// one order and talks to the cashier on the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Security.Authentication;
using Plugin.App;
using Plugin.App.Services;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Screens;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.OperationContexts;
using Resto.Front.Api.UI;

namespace FrontHost;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host();
        host.SetPluginContext();
        using (new TestSdkPlugin())
        {
            Console.WriteLine("Plugins menu: " + string.Join(", ", host.Buttons.Keys));
            var order = host.Open(args.Select(arg => arg.Split(':'))
                .Select(part => new Item(part[0], decimal.Parse(part[1]), decimal.Parse(part[2]))).ToArray());
            host.NavigateToPayment(order);
            foreach (var item in order.Items.OfType<Item>())
                Console.WriteLine($"{item.Name} x {item.Amount} = {item.ResultSum}");
            Console.WriteLine($"Discount: {order.DiscountSum}");
            foreach (var (id, sum) in order.Split)
                Console.WriteLine($"  {order.Items.OfType<Item>().First(item => item.Id == id).Name}: {sum}");
        }
    }
}

public sealed class Host : IOperationService, INotificationService, IPluginIntegrationService, IViewManager,
    IPointOfSale, INavigatingToPaymentScreenOperationContext
{
    private readonly Dictionary<Guid, Order> _orders = new();
    private readonly Subject<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)> _payment = new();

    public string ConfigsFolder { get; set; } = "configs";

    // PIN and whether that user is an administrator: the plug-in's user, an administrator, a cashier.
    public Dictionary<string, bool> Staff { get; } = new()
    {
        [new GeneralConstantsService().IikoUserPin] = false, ["1111"] = true, ["2222"] = false
    };

    public List<IDiscountType> DiscountTypes { get; } = new()
    {
        new DiscountType("Скидка на позицию", false, true, true, true),
        new DiscountType("Удалённая", true, true, true, true),
        new DiscountType("Неактивная", false, false, true, true),
        new DiscountType("На весь заказ", false, true, false, true),
        new DiscountType("Процентная", false, true, true, false)
    };

    public Dictionary<string, Action<IViewManager>> Buttons { get; } = new();

    public IObservable<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)> NavigatingToPaymentScreen => _payment;

    public IObservable<IScreen> ScreenChanged => Observable.Never<IScreen>();

    public void SetPluginContext()
    {
        PluginContext.Operations = this;
        PluginContext.Notifications = this;
        PluginContext.Integration = this;
    }

    public Order Open(params IOrderRootItem[] items)
    {
        var order = new Order(items);
        _orders[order.Id] = order;
        return order;
    }

    public void NavigateToPayment(Order order)
    {
        try
        {
            _payment.OnNext((order, this, this, this, this));
        }
        catch (Exception exception)
        {
            Console.WriteLine($"Plug-in error: {exception}");
        }
    }

    public IReadOnlyList<IDiscountType> GetDiscountTypes() => DiscountTypes;

    public IOrder GetOrderById(Guid orderId) => _orders[orderId];

    public void AddFlexibleSumDiscount(decimal sum, IDiscountType discountType, IOrder order, ICredentials credentials)
    {
        _orders[order.Id].Discount = discountType;
        _orders[order.Id].DiscountSum = sum;
        _orders[order.Id].DiscountCredentials = credentials;
    }

    public void ChangeSelectiveDiscount(IReadOnlyList<(Guid, decimal)> sumsByItem, IOrder order, IDiscountType discountType, ICredentials credentials) =>
        _orders[order.Id].Split = sumsByItem.ToList();

    public ICredentials AuthenticateByPin(string pin) =>
        Staff.ContainsKey(pin) ? new Credentials(pin) : throw new AuthenticationException($"Unknown PIN {pin}");

    public bool IsAdministrator(ICredentials credentials) => Staff[((Credentials)credentials).Pin];

    public string GetConfigsDirectoryPath() => Directory.CreateDirectory(ConfigsFolder).FullName;

    public IDisposable AddButtonToPluginsMenu(string caption, Action<IViewManager> action)
    {
        Buttons.Add(caption, action);
        return Disposable.Create(() => Buttons.Remove(caption));
    }

    public void ShowOkPopup(string title, string text) => Console.WriteLine($"{title} {text}");

    public string ShowKeyboard(string title, string initialText, bool onlyNumbers)
    {
        Console.Write($"{title} [{initialText}]: ");
        var line = Console.ReadLine();
        return line == "" ? initialText : line;
    }

    public int ShowChooserPopup(string title, IReadOnlyList<string> items)
    {
        Console.WriteLine(title);
        for (var i = 0; i < items.Count; i++)
            Console.WriteLine($"{i + 1}. {items[i]}");
        var line = Console.ReadLine();
        return string.IsNullOrEmpty(line) ? -1 : int.Parse(line) - 1;
    }
}

public sealed class Credentials(string pin) : ICredentials
{
    public string Pin => pin;
}

public sealed class DiscountType(string name, bool deleted, bool isActive, bool canApplySelectively, bool discountByFlexibleSum) : IDiscountType
{
    public string Name => name;
    public bool Deleted => deleted;
    public bool IsActive => isActive;
    public bool CanApplySelectively => canApplySelectively;
    public bool DiscountByFlexibleSum => discountByFlexibleSum;
}

public sealed class Item(string name, decimal amount, decimal resultSum) : IOrderProductItem, IOrderCompoundItemComponent, IProduct
{
    public Guid Id { get; } = Guid.NewGuid();
    public string Name => name;
    public IProduct Product => this;
    public decimal Amount => amount;
    public decimal ResultSum => resultSum;
}

public sealed class Order(IReadOnlyList<IOrderRootItem> items) : IOrder
{
    public Guid Id { get; } = Guid.NewGuid();
    public IReadOnlyList<IOrderRootItem> Items => items;
    public IDiscountType Discount { get; set; }
    public decimal DiscountSum { get; set; }
    public ICredentials DiscountCredentials { get; set; }
    public List<(Guid, decimal)> Split { get; set; } = new();
}
