// Stand-in for the publisher's C2SModule SDK: a yes/no flag kept as a number (bPurchaseInfo).
namespace C2SModule
{
    public enum eYN
    {
        NO = 0,
        YES = 1,
    }
}
