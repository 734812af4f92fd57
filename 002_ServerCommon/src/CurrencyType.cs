public enum CurrencyType
{
    none = 0,
}
