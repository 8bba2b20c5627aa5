/*
 * Holds a predefined message entry, made of an integer id plus label, title and message text, as a
 * bindable model derived from TimestampModel. Each setter compares the incoming value with the
 * stored field and returns early when they match, so OnPropertyChanged runs only on an actual
 * change.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public class UniteMessagePredefinedModel : TimestampModel
    {
        private int id;
        private string label;
        private string title;
        private string message;

        public int Id
        {
            get { return this.id; }
            set
            {
                if (value == this.id)
                {
                    return;
                }

                this.id = value;
                this.OnPropertyChanged(() => Id);
            }
        }

        public string Label
        {
            get { return this.label; }
            set
            {
                // String == compares contents, not references. A different string instance with
                // the same text, or null replacing null, returns without notifying.
                if (value == this.label)
                {
                    return;
                }

                this.label = value;
                this.OnPropertyChanged(() => Label);
            }
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                if (value == this.title)
                {
                    return;
                }

                this.title = value;
                this.OnPropertyChanged(() => Title);
            }
        }

        public string Message
        {
            get { return this.message; }
            set
            {
                if (value == this.message)
                {
                    return;
                }

                this.message = value;
                this.OnPropertyChanged(() => Message);
            }
        }
    }
}
