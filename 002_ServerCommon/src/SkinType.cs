public enum SkinType
{
    Normal = 0,
}
