/*
 * Base skin entry with an id and a coin price.
 */
namespace Follower
{
    public class SkinsItem
    {
        public string id;
        public int price;
    }
}
