public enum AnalyticsCategory
{
    Consume_SkipADTicket,
    Purchase_ItemStore,
}
