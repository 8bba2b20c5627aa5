/*
 * Holds a translation table's id, file name and rows. The rows are kept in one fixed
 * ObservableCollection exposed as ICollection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EhrTranslationTableModel : NotificationModel
    {
        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => Id);
            }
        }

        private string fileName;
        /// <summary>
        /// EhrMappingModel compares tables by this value to decide whether a new table was
        /// assigned.
        /// </summary>
        public string FileName
        {
            get { return this.fileName; }
            set
            {
                this.fileName = value;
                this.OnPropertyChanged(()=>FileName);
            }
        }

        private readonly ObservableCollection<EhrTranslationDataModel> translationData = new ObservableCollection<EhrTranslationDataModel>();
        public ICollection<EhrTranslationDataModel> TranslationData
        {
            get { return this.translationData; }
            set
            {
                // Guards against the same instance, which Clear would otherwise empty before the
                // copy. Other inputs are copied row by row with no OnPropertyChanged call.
                if (Equals(value, this.translationData)) return;
                this.translationData.Clear();
                foreach (var ehrTranslationDataModel in value)
                {
                    this.translationData.Add(ehrTranslationDataModel);
                }
            }
        }
    }
}
