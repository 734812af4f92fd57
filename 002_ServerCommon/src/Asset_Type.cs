public enum Asset_Type
{
    HeroThum = 0,
}
