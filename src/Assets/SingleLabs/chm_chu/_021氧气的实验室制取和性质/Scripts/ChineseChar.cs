/*
 * Declares an empty internal class whose only member is a public parameterless constructor with an
 * empty body.
 */
namespace Assets.SingleLabs.chm_chu._021氧气的实验室制取和性质.Scripts
{
    class ChineseChar
    {
        public ChineseChar()
        {
        }
    }
}
