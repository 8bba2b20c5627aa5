/*
 * Lists the categories an alert can carry, each with an explicit value from None (0) to Ventilator
 * (29). Because every value is written out, adding or reordering members leaves existing numbers
 * unchanged.
 */
namespace Ascom.Unite.Services.Data.Models
{
    public enum AlertCategory
    {
        None = 0,
        CodeBlue = 1,
        Xray = 2,
        Monitoring = 3,
        Lab = 4,
        Fire = 5,
        Personal = 6,
        NurseCall = 7,
        AssistanceCall = 8,
        LavatoryCall = 9,
        Emergency = 10,
        ServiceCall = 11,
        MedicalCall = 12,
        PMTechnical = 13,
        CategoryA = 14,
        CategoryB = 15,
        CategoryC = 16,
        CategoryD = 17,
        CategoryE = 18,
        CodeA = 19,
        CodeB = 20,
        Task = 21,
        Failure = 22,
        BloodFiltration = 23,
        BloodGasAnalyzer = 24,
        AnesthesiaDeliverUnit = 25,
        HeartLungMachine = 26,
        Incubator = 27,
        InfusionPump = 28,
        Ventilator = 29
    }
}
