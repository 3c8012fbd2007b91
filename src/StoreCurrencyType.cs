/// <summary>
/// Currencies; "type,value" strings in the data (StoreCurrencyData) and int keys in saves.
/// </summary>
public enum StoreCurrencyType
{
    金钱 = 1,
    铜钱 = 2,
}
