/*
 * Names the scope of a requested report: configuration, full or summary inventory.
 */
namespace Sydefen.ComponentUtils.OCPP.V201
{
    public enum ReportBase
    {
        ConfigurationInventory,
        FullInventory,
        SummaryInventory
    }
}
