/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Soccer
{
    public delegate void delegateReceiveMessage();
}
