/*
 * Tests ApplicationSettingModel validation and masking for a multiline XML setting, and date
 * parsing under the en-GB culture. ValidateAsync is awaited before HasErrors is read. The date
 * test swaps the thread culture and restores it in finally, so later tests on the same thread see
 * the culture they started with.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Xunit;
using static Ascom.Unite.Services.Commands.Commands.ApplicationSettings.ApplicationSettingCommonParts;

namespace Part005.Tests
{
    /// <summary>
    /// A multiline string setting without a value: full validation and masking. A date setting
    /// edited under a day-first culture.
    /// </summary>
    public class ApplicationSettingTests
    {
        /// <summary>
        /// A module initializer runs once when the test assembly loads, before any test builds an
        /// ApplicationSettingModel, so the names of these PresentationFramework types are
        /// registered first.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterStandIns()
        {
            WpfStandIns.Answer("PresentationFramework", new[] { "System.Windows.Controls.UserControl", "System.Windows.Markup.IStyleConnector" });
        }

        [Fact]
        public async Task AMultilineSettingWithoutAStoredValueValidatesWithoutErrors()
        {
            // No DbValue is set, so validation runs with no stored value at all.
            var setting = new ApplicationSettingModel
            {
                ConstraintType = ApplicationSettingConstraintTypeEnum.MultilineStringConstraint,
                MultilineConstraintSpecification = new MultilineConstraint { MultilineType = ApplicationSettingMultilineTypeEnum.Xml },
            };

            await setting.ValidateAsync();

            Assert.False(setting.HasErrors);
        }

        [Fact]
        public async Task AMultilineSettingClearedToNoValueValidatesWithoutErrors()
        {
            // Unlike the previous test, a stored XML value is present, and the model is still
            // expected to validate without errors.
            var setting = new ApplicationSettingModel
            {
                ConstraintType = ApplicationSettingConstraintTypeEnum.MultilineStringConstraint,
                MultilineConstraintSpecification = new MultilineConstraint { MultilineType = ApplicationSettingMultilineTypeEnum.Xml },
                DbValue = "<a/>",
            };

            await setting.ValidateAsync();

            Assert.False(setting.HasErrors);
        }

        [Fact]
        public void ASecretMultilineSettingWithoutAStoredValueIsMaskedAsEmpty()
        {
            var setting = new ApplicationSettingModel();

            // With no value ever set and IsSecret true, the masked value is expected as an empty
            // string rather than a mask or null.
            setting.ObfuscateIfNecessary(new MultilineConstraint { IsSecret = true });

            Assert.Equal(string.Empty, setting.ObfuscatedValue);
        }

        [Fact]
        public async Task ADateSettingUnderADayFirstCultureValidatesToTheSameDate()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // en-GB reads dates day-first. Expecting 5 March 2020 at 13:05 checks that the
            // year-month-day string keeps 03 as the month and 05 as the day instead of swapping
            // them.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                var setting = new ApplicationSettingModel { DateTimeValue = DateTime.Now };
                setting.SetValueFromString("2020-03-05 13:05:00", DateTimeStyles.AssumeLocal);

                await setting.ValidateAsync();

                Assert.False(setting.HasErrors);
                Assert.Equal(new DateTime(2020, 3, 5, 13, 5, 0), setting.DateTimeValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
