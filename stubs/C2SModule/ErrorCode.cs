// Stand-in for the publisher's C2SModule SDK: error codes.
namespace C2SModule
{
    public enum ErrorCode
    {
        ITEM_ALREADY_PURCHASED = 1,
        // the stand-in's own answers: billing is not rebuilt, and the sign-in is a guest's
        NOT_PURCHASED = 2,
        GUEST_USER = 3,
    }
}
