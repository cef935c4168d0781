/*
 * Holds no data; FrmMenu gives each Leads window it opens a new one.
 */
namespace Obsalin
{
    public class Account
    {
    }
}
