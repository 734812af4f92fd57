public enum ProductType
{
    Hero = 0,
    Pet = 1,
    Item = 2,
    Rune = 3,
    Jewel = 4,
    Gold = 5,
}
