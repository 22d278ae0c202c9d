/*
 * Builds the audio-visual service by hand from concrete DAOs and proxies, then runs it under a
 * monitor from the console. Main sets up logging first, starts the monitor, blocks on the console
 * and stops the monitor when that returns. Start hands back control before any pass finishes, as
 * the monitor test polls for stored calls after it. CreateAudioVisualService reads
 * AudioVisualFolderRoot once and gives the same PhoneFolder to both HeaderDao and the PBX
 * configuration. It gives the same GuidProxy to the binary file service and the capture
 * configuration DAO. The tests call it too, so they cover this wiring.
 */
using System;
using System.Configuration;
using log4net.Config;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.AudioVisual.Impl;
using PELDEBEX.ServerCluster.AudioVisual.Item;
using PELDEBEX.ServerCluster.EntityObject;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Message.Queue;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.ServerCluster.Server.Config;
using Spring.Data.NHibernate;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// The start: joins the real classes as the server's container did, and runs the monitor until
    /// Enter is pressed or standard input ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Reads the log4net settings from the application's config file before any other part
            // is built.
            XmlConfigurator.Configure();

            var monitor = new AudioVisualMonitor(CreateAudioVisualService());
            monitor.Start();

            // ReadLine returns on Enter, or with null at the end of standard input, so an empty
            // redirected input stops the monitor at once.
            Console.ReadLine();

            monitor.Stop();
        }

        /// <summary>
        /// The service with every part it needs, over the database and the PBX of App.config.
        /// </summary>
        public static AudioVisualService CreateAudioVisualService()
        {
            var guid = new GuidProxy();
            // A missing AudioVisualFolderRoot setting gives null here, and that null is passed on
            // to PhoneFolder.
            var phoneFolder = new PhoneFolder(ConfigurationManager.AppSettings["AudioVisualFolderRoot"]);
            // The PBX address comes from AudioVisualServerConfiguration, which reads PBXServerIp
            // and parses PBXServerPort on each access.
            var pbxService = new PBXService(new AudioVisualConfiguration(new AudioVisualServerConfiguration(), phoneFolder));
            var binaryFileService = new BinaryFileService(new BinaryDepotService(), new BinaryFileDao(), new DateTimeProxy(), guid);
            var phoneNumberService = new PhoneNumberService(new PhoneNumberDao(), new PropertyRelationDao(), new ContactDao(),
                                                            new CompanyDao(), new SharedEntityDao());

            // With the LicenseProxy shown, which refuses every feature, the tests see Process
            // leave recordings alone.
            return new AudioVisualService(new HibernateTransactionManager(SessionFactoryProvider.SessionFactory), new HeaderDao(phoneFolder),
                                          new PhoneCaptureConfigurationDao(guid), pbxService,
                                          new PhoneCaptureDao(), new PhoneRecordingCaptureDao(), new PhoneVoicemailCaptureDao(),
                                          new UserExtensionDao(), phoneNumberService, new PhoneDao(),
                                          new ItemNewDao(), new ItemRelationDao(), binaryFileService,
                                          new MessageService(new MessageQueueFactory()), new LicenseProxy());
        }
    }
}
