/*
 * Expiry callback for a key/value pair; the handler sets the ref flag to decide whether the pair
 * is removed.
 */
namespace Shared
{
    public delegate void OnItemExpireDel<K, V>(K key, V value, ref bool remove);
}
