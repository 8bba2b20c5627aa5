/*
 * Binds one device type: its Guid id, its name, capability flags, share capabilities, a services
 * list, the InputNumberFormat and UserEdit strings that DeviceAddressModel reads by position, and
 * an image. The image is stored as raw bytes and turned into a WPF BitmapImage either when Image
 * is set or lazily on the first read of ImageAsBitmap. The bitmap is built on the dispatcher
 * thread whenever an application exists. ImageUri instead builds a server URL for the image from
 * application settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Configuration;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class DeviceTypeModel : NotificationModel
    {
        private Guid id;
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// One instance is kept for the object's lifetime, so bindings to Services keep working.
        /// The setter copies items into it instead of replacing it.
        /// </summary>
        private readonly ObservableCollection<string> services = new ObservableCollection<string>();

        private string inputNumberFormat;
        public string InputNumberFormat
        {
            get { return inputNumberFormat; }
            set
            {
                inputNumberFormat = value;
                OnPropertyChanged(() => InputNumberFormat);
            }
        }
        
        private BitmapImage imageAsBitmap;
        private byte[] image;

        private ServerEndpointModel serverEndpoint;
        private bool voiceCapable;
        private bool messageCapable;
        private bool alarmCapable;
        private bool sharedCapable;
        private string userEdit;

        public bool VoiceCapable
        {
            get { return voiceCapable; }
            set
            {
                voiceCapable = value;
                OnPropertyChanged(() => VoiceCapable);
            }
        }

        public bool MessageCapable
        {
            get { return messageCapable; }
            set
            {
                messageCapable = value;
                OnPropertyChanged(() => MessageCapable);
            }
        }

        public bool AlarmCapable
        {
            get { return alarmCapable; }
            set
            {
                alarmCapable = value;
                OnPropertyChanged(() => AlarmCapable);
            }
        }

        public bool SharedCapable
        {
            get { return sharedCapable; }
            set
            {
                sharedCapable = value;
                OnPropertyChanged(() => SharedCapable);
            }
        }

        private IEnumerable<DeviceShareKindModel> shareCapabilities;
        public IEnumerable<DeviceShareKindModel> ShareCapabilities
        {
            get { return shareCapabilities; }
            set
            {
                shareCapabilities = value;
                OnPropertyChanged(() => ShareCapabilities);
            }
        }

        public ICollection<string> Services
        {
            get
            {
                return services;
            }
            set
            {
                // Assigning the same collection returns early. Otherwise Clear would empty it
                // before the loop read from it, leaving it empty.
                if (Equals(value, services))
                {
                    return;
                }
                
                services.Clear();
                foreach (var item in value)
                {
                    services.Add(item);
                }
                
                OnPropertyChanged(() => Services);
            }
        }

        public ServerEndpointModel ServerEndpoint
        {
            get { return serverEndpoint; }
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

        public string UserEdit
        {
            get { return userEdit; }
            set
            {
                userEdit = value;
                OnPropertyChanged(() => UserEdit);
            }
        }

        public BitmapImage ImageAsBitmap
        {
            get
            {
                // Builds the bitmap lazily when none exists yet and the stored bytes are
                // non-empty, so null or empty bytes leave the result null. When called off the
                // dispatcher thread, the build is only queued, so this read can still return null.
                if (this.imageAsBitmap == null && this.GetImageAsByteArray() != null)
                {
                    if (this.GetImageAsByteArray().Length != 0)
                    {
                        this.SetImageBinding(this.GetImageAsByteArray());
                    }
                }

                return this.imageAsBitmap;
            }
        }

        public byte[] Image
        {
            get { return image; }
            set
            {
                // Storing the bytes and building the bitmap both happen in SetImageFromByteArray.
                // ImageAsBitmap is notified here and again by SetImageBinding when it runs.
                SetImageFromByteArray(value);
                OnPropertyChanged(() => ImageAsBitmap);
            }
        }



        public Uri ImageUri
        {
            get
            {
                // Requires UseInProcessService, ServerUrl and ServerPort in the app settings; a
                // missing or malformed value makes bool.Parse or int.Parse throw. In-process mode
                // returns null.
                bool isInProcess = bool.Parse(ConfigurationManager.AppSettings["UseInProcessService"]);
                if (isInProcess)
                {
                    return null;
                }
                var serverName = ConfigurationManager.AppSettings.Get("ServerUrl");
                var serverPort = int.Parse(ConfigurationManager.AppSettings.Get("ServerPort"));
                return new Uri(new UriBuilder("https", serverName, serverPort).Uri, string.Format("Services/ImageHandler.ashx?guid={0}&type=2", this.id));
            }
        }

#region Image helper methods

        public byte[] GetImageAsByteArray()
        {
            return this.image;
        }

        private void SetImageFromByteArray(byte[] buffer)
        {
            // If building the bitmap throws, the stored bytes are replaced by an empty array, so
            // GetImageAsByteArray then returns no data instead of the failing bytes. A null buffer
            // is stored as is and builds nothing.
            try
            {
                this.image = buffer;

                if (buffer != null)
                {
                    this.SetImageBinding(buffer);
                }
            }
            catch (Exception)
            {
                this.image = new byte[0];
            }
        }

        private void SetImageBinding(byte[] buffer)
        {
            // BitmapImage is tied to the thread that creates it. It is created directly when no
            // Application exists or when already on the dispatcher thread; otherwise this same
            // call is posted to the dispatcher asynchronously. An empty buffer yields an empty
            // BitmapImage that is never initialised.
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
            {
                this.imageAsBitmap = new BitmapImage();
                if (buffer.Length != 0)
                {
                    var stream = new MemoryStream(buffer);

                    this.imageAsBitmap.BeginInit();
                    this.imageAsBitmap.StreamSource = stream;
                    this.imageAsBitmap.EndInit();
                }

                this.OnPropertyChanged(() => this.ImageAsBitmap);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => this.SetImageBinding(buffer)));
            }
        }
#endregion Image helper methods
    }
}
