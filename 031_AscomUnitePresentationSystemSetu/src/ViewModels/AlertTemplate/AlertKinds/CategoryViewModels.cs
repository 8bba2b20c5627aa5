/*
 * Maps each AlertCategoryEnum value to its category view model and defines two of those view
 * models. Convert is the single place that turns a stored enum into a view model. Each concrete
 * class pairs one enum value with its localized display text.
 */
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;
using Ascom.Unite.Services.Commands.DataContracts;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds
{
    public static class CategoryExtension
    {
        /// <summary>
        /// Returns a new instance on every call, so two conversions of the same value give two
        /// distinct objects. A newly added enum member needs its own arm here; otherwise it reaches
        /// the discard arm and throws.
        /// </summary>
        public static CategoryBaseViewModel Convert(this AlertCategoryEnum categoryEnum)
        {
            // Two values throw NotSupportedException. Unknown is rejected explicitly. The discard
            // arm catches any value without an arm, including an integer cast to the enum that
            // matches no named member.
            return categoryEnum switch
            {
                AlertCategoryEnum.NoCategory => new NoCategoryViewModel(),
                AlertCategoryEnum.Xray => new XrayCategoryViewModel(),
                AlertCategoryEnum.PatientMonitor => new PatientMonitorCategoryViewModel(),
                AlertCategoryEnum.Laboratory => new LaboratoryCategoryViewModel(),
                AlertCategoryEnum.Fire => new FireCategoryViewModel(),
                AlertCategoryEnum.Personal => new PersonalCategoryViewModel(),
                AlertCategoryEnum.AssistanceCall => new AssistanceCallCategoryViewModel(),
                AlertCategoryEnum.LavatoryCall => new LavatoryCallCategoryViewModel(),
                AlertCategoryEnum.EmergencyCall => new EmergencyCallCategoryViewModel(),
                AlertCategoryEnum.ServiceCall => new ServiceCallCategoryViewModel(),
                AlertCategoryEnum.Medical => new MedicalCategoryViewModel(),
                AlertCategoryEnum.PatientMonitorTechnical => new PatientMonitorTechnicalCategoryViewModel(),
                AlertCategoryEnum.CategoryA => new CategoryACategoryViewModel(),
                AlertCategoryEnum.CategoryB => new CategoryBCategoryViewModel(),
                AlertCategoryEnum.CategoryC => new CategoryCCategoryViewModel(),
                AlertCategoryEnum.CategoryD => new CategoryDCategoryViewModel(),
                AlertCategoryEnum.CategoryE => new CategoryECategoryViewModel(),
                AlertCategoryEnum.CodeA => new CodeACategoryViewModel(),
                AlertCategoryEnum.CodeB => new CodeBCategoryViewModel(),
                AlertCategoryEnum.NurseCall => new NurseCallCategoryViewModel(),
                AlertCategoryEnum.Task => new TaskCategoryViewModel(),
                AlertCategoryEnum.Unknown => throw new System.NotSupportedException($"The supplied category enum '{categoryEnum}' does not have a corresponding view model."),
                AlertCategoryEnum.BloodFiltration => new BloodFiltrationViewModel(),
                AlertCategoryEnum.BloodGasAnalysis => new BloodGasAnalyzerViewModel(),
                AlertCategoryEnum.AnesthesiaDeliverUnit => new AnesthesiaDeliverUnitCategoryViewModel(),
                AlertCategoryEnum.HeartLungMachine => new HeartLungMachineCategoryViewModel(),
                AlertCategoryEnum.Incubator => new IncubatorCategoryViewModel(),
                AlertCategoryEnum.InfusionPump => new InfusionPumpCategoryViewModel(),
                AlertCategoryEnum.Ventilator => new VentilatorCategoryViewModel(),
                _ => throw new System.NotSupportedException($"The supplied category enum '{categoryEnum}' did not exist when writing this code."),
            };
        } 
    }


    /// <summary>
    /// Category for anesthesia delivery units. It only supplies the enum value and the localized
    /// text; everything else comes from CategoryBaseViewModel.
    /// </summary>
    public class AnesthesiaDeliverUnitCategoryViewModel : CategoryBaseViewModel
    {
        /// <summary>
        /// This value is what Convert maps back to this class, so the two must stay paired.
        /// </summary>
        public override AlertCategoryEnum CategoryEnum => AlertCategoryEnum.AnesthesiaDeliverUnit;

        /// <summary>
        /// Read from the resource class on each access rather than stored.
        /// </summary>
        public override string Text => LocalizationResource.AlertCategoryEnum_AnesthesiaDeliverUnit;
        
    }
    /// <summary>
    /// Category for assistance calls, built by Convert from AlertCategoryEnum.AssistanceCall.
    /// </summary>
    public class AssistanceCallCategoryViewModel : CategoryBaseViewModel
    {
        public override AlertCategoryEnum CategoryEnum => AlertCategoryEnum.AssistanceCall;

        /// <summary>
        /// Like the other categories, the text is fetched on every read.
        /// </summary>
        public override string Text => LocalizationResource.AlertCategoryEnum_AssistanceCall;
        
    }
}
