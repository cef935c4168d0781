/*
 * One lead row with public settable properties, so DataGrid<Lead> shows each as a column.
 */
namespace Obsalin
{
    public class Lead
    {
        public string ExtId { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Url { get; set; }
        public string ToolCode { get; set; }
        public string Keyword { get; set; }
    }
}
