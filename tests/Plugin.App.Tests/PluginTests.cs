/*
 * Runs the plug-in against a Host with one two-item order per test, feeds the cashier's answers
 * through the console and checks the discount the host records on the order. The constructor sets
 * PluginContext before building the plug-in, and Dispose releases the plug-in after each test.
 * Parallel runs are turned off because PluginContext and Console are process-wide, so two tests
 * running at once would swap each other's host and answers.
 */
using System;
using System.IO;
using System.Linq;
using FrontHost;
using Plugin.App.Services;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.App.Tests;

public sealed class PluginTests : IDisposable
{
    private readonly Host _host = new() { ConfigsFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) };
    private readonly Item _first = new("Кофе", 1, 100), _second = new("Торт", 2, 50);
    private readonly Order _order;
    private readonly TestSdkPlugin _plugin;

    /// <summary>
    /// The context must be set first because the plug-in's constructor reads PluginContext right
    /// away.
    /// </summary>
    public PluginTests()
    {
        _order = _host.Open(_first, _second);
        _host.SetPluginContext();
        _plugin = new TestSdkPlugin();
    }

    public void Dispose() => _plugin.Dispose();

    internal static string Answer(string answers, Action action)
    {
        var output = new StringWriter();
        Console.SetIn(new StringReader(answers));
        Console.SetOut(output);
        action();
        return output.ToString();
    }

    [Fact]
    public void StartAddsButtonAndDisposeReleasesIt()
    {
        Assert.Contains("Тест клавиатуры", _host.Buttons.Keys);
        _plugin.Dispose();
        Assert.Empty(_host.Buttons);
        // Answers are supplied so that a handler that still reacted would have input, and the null
        // Discount shows that none did.
        Answer("1\n1\n\n\n", () => _host.NavigateToPayment(_order));
        Assert.Null(_order.Discount);
    }

    [Fact]
    public void UnknownPluginPinFailsStart()
    {
        _host.Staff.Remove(new GeneralConstantsService().IikoUserPin);
        Assert.ThrowsAny<Exception>(() => new TestSdkPlugin());
    }

    [Fact]
    public void DiscountIsSplitByChosenItems()
    {
        Answer("1\n1\n100\n2\n\n\n", () => _host.NavigateToPayment(_order));
        Assert.Same(_host.DiscountTypes[0], _order.Discount);
        // 150 is the 100 typed for the first item plus 50 for the second. The second item's empty
        // answer makes Host.ShowKeyboard return the initial text, and 50 is that item's ResultSum.
        Assert.Equal(150, _order.DiscountSum);
        Assert.Equal(new[] { (_first.Id, 100m), (_second.Id, 50m) }, _order.Split);
        Assert.Equal(new GeneralConstantsService().IikoUserPin, ((Credentials)_order.DiscountCredentials).Pin);
    }

    [Fact]
    public void CancelledTypeLeavesOrderUntouchedAndOnlyFittingTypeIsOffered()
    {
        // A lone empty line makes Host.ShowChooserPopup return -1, the cancel case, at the first
        // prompt.
        var output = Answer("\n", () => _host.NavigateToPayment(_order));
        Assert.Null(_order.Discount);
        // Only the first of the five types is listed. Each of the other four differs from it in
        // exactly one flag: deleted, inactive, not selective, or not flexible-sum.
        Assert.Contains("1. Скидка на позицию", output);
        Assert.DoesNotContain("2. ", output);
    }

    [Theory]
    [InlineData("0\n")]
    [InlineData("abc\n")]
    [InlineData("")]
    public void ZeroTextOrCancelledKeyboardEndsTheLoop(string second)
    {
        // The last answer is 0, non-numeric text, or end of input, where ReadLine gives null and
        // ShowKeyboard passes that null on. Each case leaves only the first item's 100.
        Answer("1\n1\n100\n2\n" + second, () => _host.NavigateToPayment(_order));
        Assert.Equal(100, _order.DiscountSum);
        Assert.Equal(new[] { (_first.Id, 100m) }, _order.Split);
    }

    [Fact]
    public void DefaultSumOfCompoundIsBothHalvesAndOfServiceItsSum()
    {
        var order = _host.Open(new Compound(_first, _second), new ServiceItem());
        Answer("1\n1\n\n2\n\n\n", () => _host.NavigateToPayment(order));
        // 150 is the compound's two halves, 100 plus 50, and 30 is the service item's ResultSum.
        // Both are taken from empty answers.
        Assert.Equal(new[] { 150m, 30m }, order.Split.Select(entry => entry.Item2));
    }

    private sealed class Compound(Item primary, Item secondary) : IOrderCompoundItem
    {
        public Guid Id { get; } = Guid.NewGuid();
        public decimal Amount => 1;
        public IOrderCompoundItemComponent PrimaryComponent => primary;
        public IOrderCompoundItemComponent SecondaryComponent => secondary;
    }

    private sealed class ServiceItem : IOrderServiceItem, IService
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string Name => "Доставка";
        public IService Service => this;
        public decimal ResultSum => 30;
    }
}
