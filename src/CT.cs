/*
 * Default captions and messages for buttons and the log; forms read one shared instance through
 * BaseConfig<CT>.Current.
 */
namespace Obsalin
{
    public class CT
    {
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string Starting { get; set; } = "Starting";
        public string SelectListBeforeStart { get; set; } = "Select a list before you start.";
        public string LimitResults { get; set; } = "No more results.";
    }
}
