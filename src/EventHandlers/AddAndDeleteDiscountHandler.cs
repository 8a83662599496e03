/*
 * Adds flexible-sum discounts to an order when the cashier heads to the payment screen. The
 * handler subscribes to payment-screen navigation and to order-edit screen changes, and keeps both
 * subscriptions until Dispose. On navigation the cashier picks a discount type, then repeatedly
 * picks an order item and types a sum for it, building a list of (item id, sum) pairs. The list's
 * total is then added to the order as one flexible-sum discount, and the pairs are passed on to
 * ChangeSelectiveDiscount against a newly fetched copy of the order.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Resto.Front.Api;
using Resto.Front.Api.Extensions;
using Plugin.Sdk.Attributes;
using System.Collections.Generic;
using Plugin.Sdk.Interfaces;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Screens;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.OperationContexts;
using Resto.Front.Api.UI;

namespace Plugin.App.EventHandlers;

[Precreation]
public sealed class AddAndDeleteDiscountHandler : IEventsHandler
{
    private readonly IDisposable _subscription;
    private readonly INotificationService _notificationService;
    private readonly IOperationService _operationService;
    private readonly ICredentials _credentials;
    
    /// <inheritdoc />
    public AddAndDeleteDiscountHandler(INotificationService notificationService, IOperationService operationService, ICredentials credentials)
    {
        _notificationService = notificationService;
        _operationService = operationService;
        _credentials = credentials;
        // Both subscriptions sit in one CompositeDisposable, so a single Dispose call ends both.
        _subscription = new CompositeDisposable
        {
            _notificationService.NavigatingToPaymentScreen
           .Subscribe(OnNavigatingToPaymentScreen),
            _notificationService.ScreenChanged.OfType<IOrderEditScreen>()
                .Subscribe(OnOpenOrderEditScreen)
        };
    }

    private void OnOpenOrderEditScreen(IOrderEditScreen screen)
    {

    }
    
    private void OnNavigatingToPaymentScreen((IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext) arg)
    {
        // Only types that are not deleted, are active, can be applied selectively and take a
        // flexible sum are offered.
        var discountTypes = _operationService.GetDiscountTypes().Where(item => !item.Deleted && item.IsActive && item.CanApplySelectively && item.DiscountByFlexibleSum)
            .ToList();
        var orderItems = arg.Item1.Items.ToList();
        // Each entry holds an order item id and the amount typed for it; the second parts summed
        // give the whole discount.
        var discountByFlexibleSums = new List<(Guid, Decimal)>();
        arg.Item4.ShowOkPopup("СКИДОЧКИ!!!", "Вибери скидочный тип");
        var discount =
            arg.Item4.ShowChooserPopup("Скидочные типы", discountTypes, discountType => discountType.Name);

        // Cancelling the type chooser returns before any discount is added to the order.
        if (discount is null)
            return;
        
        // Each pass adds at most one pair; the loop ends when the item chooser is cancelled or the
        // entered sum is zero.
        while (true)
        {
            arg.Item4.ShowOkPopup("СКИДОЧКИ!!!", "Вибери позицию для добавления скидки");
            // Product items show "name X amount = sum", compound items show only their primary
            // component's name and sum, and service items show no amount; any other kind gets a
            // fixed fallback label.
            var orderItem = arg.Item4.ShowChooserPopup("Позиции", orderItems, item =>
            {
                if (item is IOrderProductItem orderProductItem)
                    return $"{orderProductItem.Product.Name} X {orderProductItem.Amount} = {orderProductItem.ResultSum}";

                if (item is IOrderCompoundItem orderCompoundItem)
                    return
                        $"{orderCompoundItem.PrimaryComponent.Product.Name} X {orderCompoundItem.Amount} = {orderCompoundItem.PrimaryComponent.ResultSum}";

                if (item is IOrderServiceItem orderServiceItem)
                    return $"{orderServiceItem.Service.Name} = {orderServiceItem.ResultSum}";

                return "ХЗ че";
            });
            if (orderItem is null)
                break;

            // Prefills the keyboard. A compound item with a primary sum of 150 and a secondary sum
            // of 50 is offered as 200.
            var resultSum = GetResultSum(orderItem);

            arg.Item4.ShowOkPopup("СКИДОЧКИ!!!", "Скидка на позицию будет");
            
            var sumText = arg.Item4.ShowKeyboard("Выбирай сумму", resultSum.ToString(), true);

            // A cancelled keyboard or text that is not a number counts as zero.
            decimal.TryParse(sumText, out var sum);

            // Zero ends the loop without adding a pair; any other parsed value, negative included,
            // is recorded.
            if (sum == decimal.Zero)
                break;

            discountByFlexibleSums.Add((orderItem.Id, sum));
        }

        // The order is looked up by id through the operation service rather than taken from the
        // event argument.
        var order = _operationService.GetOrderById(arg.Item1.Id);

        // The discount amount is the total of all entries, so sums of 30 and 20 give 50; if no
        // pair was recorded, the total is 0.
        _operationService.AddFlexibleSumDiscount(discountByFlexibleSums.Sum(item => item.Item2), discount, order, _credentials);

        // Fetched again so the selective change receives the order object read after the
        // flexible-sum discount was added.
        order = _operationService.GetOrderById(arg.Item1.Id);
        
        _operationService.ChangeSelectiveDiscount(discountByFlexibleSums, order, discount, _credentials);
    }

    /// <summary>
    /// Unlike the chooser label, a compound item's sum here includes both components; unknown item
    /// kinds give 0.
    /// </summary>
    private decimal GetResultSum(IOrderRootItem item)
    {
        if (item is IOrderProductItem orderProductItem)
            return orderProductItem.ResultSum;

        if (item is IOrderCompoundItem orderCompoundItem)
            return orderCompoundItem.PrimaryComponent.ResultSum + orderCompoundItem.SecondaryComponent.ResultSum;

        if (item is IOrderServiceItem orderServiceItem)
            return orderServiceItem.ResultSum;

        return 0;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _subscription.Dispose();
        GC.SuppressFinalize(this);
    }
}
