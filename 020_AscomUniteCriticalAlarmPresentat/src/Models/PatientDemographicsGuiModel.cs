/*
 * Turns one patient data record into display values for that patient. The constructor reads the
 * record's status once and fills the name, age and gender, plus two flags that tell a view whether
 * to show the details, hide them or show nothing. The values are fixed after construction and
 * raise no change notices.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
  public class PatientDemographicsGuiModel : BindableBase
  {
    public PatientDemographicsGuiModel(PatientDemographicsDataModel orginalPatientData)
    {
      PatientData = orginalPatientData;

      if (orginalPatientData == null)
      {
        throw new ArgumentNullException("orginalPatientData");
      }

      // Occupied fills in the details, NoAccess marks the patient hidden, and every other status
      // marks the record empty; GenderText stays null outside the Occupied case.
      switch (orginalPatientData.Status)
      {
        case PatientInformationStatusTypeModel.Occupied:
          // Name parts are joined with single spaces and empty parts are skipped, e.g. first "X",
          // no middle, last "Y" gives "X Y"; when all three are empty, FullName stays null.
          if (!orginalPatientData.FirstName.IsNullOrEmpty())
          {
            FullName = PatientData.FirstName;
          }

          if (!orginalPatientData.MiddleName.IsNullOrEmpty())
          {
            FullName = FullName.IsNullOrEmpty() ? orginalPatientData.MiddleName : $"{FullName} {orginalPatientData.MiddleName}";
          }

          if (!orginalPatientData.LastName.IsNullOrEmpty())
          {
            FullName = FullName.IsNullOrEmpty() ? orginalPatientData.LastName : $"{FullName} {orginalPatientData.LastName}";
          }
          Age        = orginalPatientData.Age;
          if (orginalPatientData.Gender != null)
          {
            Gender     = orginalPatientData.Gender.Type;
            GenderText = orginalPatientData.Gender.Text;
          }
          else
          {
            Gender = null;
          }
          IsEmpty    = false;
          IsHidden   = false;
          break;
        case PatientInformationStatusTypeModel.NoAccess:
          FullName = null;
          Age      = null;
          Gender   = null;
          IsEmpty  = false;
          IsHidden = true;
          break;
        default:
          FullName = null;
          Age      = null;
          Gender   = null;
          IsEmpty  = true;
          IsHidden = false;
          break;
      }
    }


    public PatientDemographicsDataModel PatientData { get; private set; }
    public string FullName {get; private set; }
    public int? Age { get; private set; }
    public PatientInformationGenderTypeEnumModel? Gender {get; private set; }
    public string GenderText { get; private set; }
    public bool IsEmpty { get; private set; }
    public bool IsHidden { get; private set; }
  }
}
