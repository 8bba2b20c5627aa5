/*
 * Adds one navigation, one exception and one data-access entry to a History. It checks that the
 * Added event reported each entry in the order GetAll returns them, and that the exception entry
 * wraps the thrown exception together with its action name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Xunit;

namespace Part039.Tests
{
    /// <summary>
    /// The session history feeds the footer's error count and the system status window.
    /// </summary>
    public class HistoryTests
    {
        [Fact]
        public void EntriesAreKeptInOrderAndAnnounced()
        {
            var history = new History();
            var announced = new List<HistoryItem>();
            // Subscribing before any add makes the announced list a full record to compare with
            // GetAll.
            history.Added += (sender, item) => announced.Add(item);

            history.AddNavigation("Login");
            history.AddException(new InvalidOperationException("boom"), "MainView", "Save");
            history.AddDataAccess(DataAccessEventKind.ExceptionRaised, "GetUsers failed");

            var all = history.GetAll();
            Assert.Equal(announced, all);
            Assert.IsType<NavigationHistoryItem>(all[0]);
            var error = Assert.Single(all.OfType<ExceptionHistoryItem>());
            Assert.Equal("boom", error.InnerException.Message);
            Assert.Equal("Save", error.ActionName);
        }
    }
}
