using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.ApplicationProperties
{
    /// <summary>
    /// Singleton holding the settings for an application
    /// </summary>
    public class ApplicationPropertiesSingleton
    {
        private static ApplicationPropertiesSingleton instance;

        /// <summary>
        /// Private so that Instance is the only way to get the settings object.
        /// </summary>
        private ApplicationPropertiesSingleton()
        {
        }

        /// <summary>
        /// Lazy creation without a lock: two threads reading Instance first at the same moment can
        /// each construct an object, and one set of settings may be lost.
        /// </summary>
        public static ApplicationPropertiesSingleton Instance =>
            instance ?? (instance = new ApplicationPropertiesSingleton());

        /// <summary>
        /// If in process service should be used or not
        /// </summary>
        public bool UseInProcessService { get; set; }

        /// <summary>
        /// Master Data - Logging - Application Name
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// Shorter risk for problem to fit in application header
        /// </summary>
        public string ApplicationNameShort { get; set; }

        public string ApplicationHeader { get; set; }

        /// <summary>
        /// Used for tracing
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// If set to true the about dialog will not include a list of recent visited applications
        /// </summary>
        public bool HideApplicationListInAboutDialog { get; set; }

        /// <summary>
        /// The software number used in the about box
        /// </summary>
        public string AboutBoxSoftwareNumber { get; set; }

        /// <summary>
        /// Built anew on every read, so callers get a fresh sequence each time. Union drops
        /// duplicates, so a group listed here and in CollaborateGroups is counted once.
        /// </summary>
        public IEnumerable<Guid> LicensingAccessRightGroups =>
            new List<Guid>
            {
                // admin
                new Guid("DF9AF942-BEF1-4F92-80DB-29DA13823F7B"),
                // radreg user
                new Guid("A11D9F18-7236-4A69-B64A-380BF187119D"),
                // bk dashboard
                new Guid("B47F6504-4C5D-43F9-B4D5-2DE4BE30EAF6"),
                // radsearch
                new Guid("FA504A43-98C5-4EFE-BD7A-2D264FF007FE"),
                //DifProf
                new Guid("6DD7F511-6094-46CB-9FF2-D22D231B676C")
            }.Union(CollaborateGroups);
    
        //list of groups that are collaborate groups
        public IEnumerable<Guid> CollaborateGroups
        {
            get
            {
                // A new array per call, so a caller altering the result cannot change the groups
                // later reads return.
                return new Guid[]
                {
                    // collaborate group 1 and 2 -> bkdetect and collaborate_byod
                    new Guid("ABC567D4-E8FB-4C5C-96D2-D18D6BCBC3F9"),
                    new Guid("7CFDF15A-44C5-4704-9A77-A4891DD0550E"),
                };
            }
        }

        /// <summary>
        /// Same value as the second entry of CollaborateGroups; changing one without the other
        /// makes them disagree.
        /// </summary>
        public Guid AccessRightCollaborateByod
        {
            get { return new Guid("7CFDF15A-44C5-4704-9A77-A4891DD0550E"); }
        }
    }
}
