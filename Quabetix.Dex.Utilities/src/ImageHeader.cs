namespace Quabetix.Dex.Utilities
{
}
