using System;
using System.Net;
using System.Net.Sockets;

namespace Dorrero.InsightII.CommunicationManager.Bluetooth
{
	/// <summary>
	/// Bluetooth Endpoint Class
	/// </summary>
	public class BluetoothEndPoint : EndPoint
	{
		private BluetoothAddress _bluetoothAddress;
		private Guid _associatedService;
		private Int32 _associatedPort;
		/// <summary>
		/// -1 marks "no port". ToString then shows the service GUID in "N" form (32 hex digits),
		/// and Serialize writes it as FF FF FF FF.
		/// </summary>
		private const Int32 defaultPort = -1;
		/// <summary>
		/// Private constructor
		/// </summary>
		private BluetoothEndPoint(){}
		/// <summary>
		/// Constructor to create BluetoothEndPoint object.
		/// </summary>
		/// <param name="address"></param>
		/// <param name="service"></param>
		public BluetoothEndPoint(BluetoothAddress address, Guid service)
			: this(address, service,defaultPort){}		
		/// <summary>
		/// Constructor to create BluetoothEndpoint object
		/// </summary>
		/// <param name="address"></param>
		/// <param name="service"></param>
		/// <param name="port"></param>
		public BluetoothEndPoint(BluetoothAddress address, Guid service, Int32 port)
		{
			_bluetoothAddress = address;
			_associatedService = service;
			_associatedPort	   = port;
		}

		/// <summary>
		/// Serialize Into SocketAddress
		/// </summary>
		/// <returns></returns>
		public override SocketAddress Serialize()
		{
			// 30 bytes are 2 for the family, 8 for the address (6 filled, 8 and 9 left as set), 16
			// for the service and 4 for the port.
			SocketAddress address = new SocketAddress(AddressFamilyEx.Bluetooth,30);
			address[0]=(byte)AddressFamilyEx.Bluetooth;//This is used to fill FAMILY (offset 0 and 1 of 30 byte long serialized version) of SOCKADDR_BTH as per socketbt02.h
			//Put address if it is not null
			if(this._bluetoothAddress!=null)
			{
				//Create an array containing Address bytes
				byte[] a = this._bluetoothAddress.ToByteArray();
				//Put address data into SOCKADDR structure
				for(int i=0;i<6;i++)
				{
					// The address is copied in ToByteArray order, which must yield at least 6
					// bytes.
					address[i+2] = a[i];//This is used to fill ADDRESS (offset 2 to 7) of 30 byte long serialized version as per socketbt02.h
				}
			}
			//Put Service ID into SOCKADDR structure if it is not null
			if(this._associatedService!=System.Guid.Empty)
			{
				//Create an array containing Service ID bytes
				byte[] s = this._associatedService.ToByteArray();
				//Put service data into SOCKADDR structure
				for(int i=0;i<16;i++)
					address[i+10] = s[i];//This is used to fill ServiceID (offset 10 to 25) of 30 byte long serialized version as per socketbt02.h
			}
			//Put Channel number into SOCKADDR structure
			//Create an array containing Channel ID bytes
			byte[] c	  = System.BitConverter.GetBytes(_associatedPort);
			// BitConverter gives host byte order, which is little-endian on x86 and x64. For
			// example, port 5 becomes 05 00 00 00.
			for(int i=0;i<4;i++)
				address[i+26] = c[i];//This is used to fill port of SOCKADDR as per socketbt02.h

			//return the Serialized SOCKADDR_BTH Structure
			return address;
		}
		/// <summary>
		/// Create BluetoothEndPoint instance from SocketAddress instance
		/// </summary>
		/// <param name="socketAddress"></param>
		/// <returns></returns>
		public override EndPoint Create(SocketAddress socketAddress)
		{
			//First check if socketAddress is null?
			if(socketAddress==null)
				throw new ArgumentNullException("SocketAddress can not be null");

			// Only byte 0 is checked. Any other family is handed to the base class unchanged.
			if(socketAddress[0] != (byte)AddressFamilyEx.Bluetooth)//32 is the value of WS_Bluetooth as per ws2bth.h
				return base.Create(socketAddress);//If value of individual is not WS_Bluetooth, call the base class and return its value.
			//Retrieve individual components of SOCKADDR structure and filter-out Bluetooth & RFComm related attributes
			//First, Bluetooth address
			byte[] btaddress = new byte[6];
			// Reads back the same offsets Serialize writes, so Serialize followed by Create
			// round-trips address, service and port.
			for(int i=0;i<6;i++)
				btaddress[i]=socketAddress[2+i];
			//Next, ServiceID
			byte[] serviceGUID = new byte[16];
			for(int i=0;i<16;i++)
				serviceGUID[i]=socketAddress[10+i];
			//Next, Port number
			byte[] port = new byte[4];
			for(int i=0;i<4;i++)
				port[i]=socketAddress[26+i];

			//Finally, return BluetoothEndPoint object created from these components
			return new BluetoothEndPoint(new BluetoothAddress(btaddress),new Guid(serviceGUID), System.BitConverter.ToInt32(port,0));
		}
		/// <summary>
		/// Overridden Equals()
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(Object obj)
		{
			// Equality compares Address and Service only. Endpoints that differ only in Port are
			// equal, and GetHashCode hashes Address to match.
			BluetoothEndPoint endPoint = obj as BluetoothEndPoint;
			//Overridden Equals implementation for BluetoothEndpoint class. Basically, it's a check between: 1)Two addresses, 2)Two ServiceIDs
			if(endPoint!=null)
			{
				if(this.Address.Equals(endPoint.Address))
					return this.Service.Equals(endPoint.Service);
				else
					return false;
			}
			// Objects that are not a BluetoothEndPoint fall back to base.Equals.
			return base.Equals (obj);
		}
		/// <summary>
		/// Overridden GetHashCode()
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			//Overridden GetHashcode() for BluetoothEndPoint class. Basically "Implemented by the Address Class"
			return Address.GetHashCode ();
		}
		/// <summary>
		/// Serialize BluetoothEndpoint into a human-readable string.
		/// </summary>
		/// <returns></returns>
		public override String ToString()
		{
			//Simple Implementation of ToString().
			if(_associatedPort!=defaultPort)
				return this.Address.ToString() + ":" + this.Port.ToString();
			else
				return this.Address.ToString() + ":" + this.Service.ToString("N");
		}
		/// <summary>
		/// Return Address Family of Bluetooth 
		/// </summary>
		public override System.Net.Sockets.AddressFamily AddressFamily
		{
			get
			{
				//This'd obviously be AF_Bluetooth
				return AddressFamilyEx.Bluetooth;
			}
		}

		/// <summary>
		/// Accessor to get/set Address from/to BluetoothEndPoint object
		/// </summary>
		public BluetoothAddress Address
		{
			get{ return _bluetoothAddress;}
			set{ _bluetoothAddress = value;}
		}
		/// <summary>
		/// Accessor to get/set ServiceID
		/// </summary>
		public Guid Service
		{
			get{ return _associatedService;}
			set{ _associatedService = value;}
		}
		/// <summary>
		/// Accessor to get/set Port
		/// </summary>
		public Int32  Port
		{
			get {return _associatedPort;}
			set {_associatedPort=value;}
		}
		/// <summary>
		/// Clone the BluetoothEndPoint object.
		/// </summary>
		/// <returns>BluetoothEndPoint object</returns>
		public Object Clone()
		{
			// The address is cloned, and Service and Port are value types, so the copy shares no
			// mutable state with this object.
			return new BluetoothEndPoint((BluetoothAddress)this.Address.Clone(),this.Service,this.Port);
		}
	}
	/// <summary>
	/// Static Bluetooth Service
	/// </summary>
	public static class BluetoothService
	{
		/// <summary>
		/// Static Guids of Bluetooth services.
		/// </summary>
		public static readonly Guid objGuidEmpty = Guid.Empty;
		/// <summary>
		/// This is the Bluetooth Base UUID. A 16-bit service UUID goes into the first field, as
		/// with 0x1101 below.
		/// </summary>
		public static readonly Guid BluetoothBase = new Guid(0x00000000, 0x0000, 0x1000, 0x80, 0x00, 0x00, 0x80, 0x5F, 0x9B, 0x34, 0xFB);
		/// <summary>
		/// 0x1101 is the Serial Port Profile service class.
		/// </summary>
		public static readonly Guid SerialPort = new Guid(0x00001101, 0x0000, 0x1000, 0x80, 0x00, 0x00, 0x80, 0x5F, 0x9B, 0x34, 0xFB);
	}

	/// <summary>
	/// Bluetooth Device Info Structure
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(
	System.Runtime.InteropServices.LayoutKind.Sequential,
	CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
	public struct BLUETOOTH_DEVICE_INFO
	{
		/// <summary>
		/// Size of the structure
		/// </summary>
		public Int32 intSize;
		/// <summary>
		///  Address. (Store it in Int64) 48-bit
		/// </summary>
		public Int64 lngAddress;
		/// <summary>
		/// Class of device
		/// </summary>
		public UInt32 uintClassofDevice;
		/// <summary>
		/// Is connected?
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(
        System.Runtime.InteropServices.UnmanagedType.Bool)]
		public bool isConnected;
		/// <summary>
		/// Is remembered?
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(
        System.Runtime.InteropServices.UnmanagedType.Bool)]
		public bool isRemembered;
		/// <summary>
		/// Is authenticated?
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(
        System.Runtime.InteropServices.UnmanagedType.Bool)]
		public bool isAuthenticated;
		/// <summary>
		/// Last time the device was seen
		/// </summary>
		public SYSTEMTIME udtSYSTimeLastSeen;
		/// <summary>
		/// Last time the device was used
		/// </summary>
		public SYSTEMTIME udtSystemTimeLastUsed;
		/// <summary>
		/// Name of the device
		/// </summary>
		[System.Runtime.InteropServices.MarshalAs(
        System.Runtime.InteropServices.UnmanagedType.ByValTStr,
        SizeConst = 248)]
		public String strName;
		/// <summary>
		/// Bluetooth Device Info constructor
		/// </summary>
		/// <param name="lngAddress"></param>
		public BLUETOOTH_DEVICE_INFO(Int64 lngAddress)
		{
            // 560 = 4 size + 4 alignment gap before the Int64 + 8 address + 4 class + 3×4 bools +
            // 2×16 SYSTEMTIME + 248×2 name chars. It must match the field layout above.
            intSize                 = 560;
			this.lngAddress			= lngAddress;
			this.uintClassofDevice  = 0;
			this.isConnected		= false;
			this.isRemembered		= false;
			this.isAuthenticated	= false;
			this.udtSYSTimeLastSeen = new SYSTEMTIME();
			this.udtSystemTimeLastUsed = new SYSTEMTIME();
			this.strName            = String.Empty;
		}

        /// <summary>
        /// Bluetooth Device Info constructor 
        /// </summary>
        /// <param name="udtBtAddress">BluetoothAddress</param>
        public BLUETOOTH_DEVICE_INFO(BluetoothAddress udtBtAddress)
        {
            // Checked first because ToInt64 is called on the argument.
            if (udtBtAddress == null)
                throw new ArgumentNullException("address");

            intSize = 560;
            lngAddress = udtBtAddress.ToInt64();
            this.uintClassofDevice = 0;
            this.isConnected = false;
            this.isRemembered = false;
            this.isAuthenticated = false;
            this.udtSYSTimeLastSeen = new SYSTEMTIME();
            this.udtSystemTimeLastUsed = new SYSTEMTIME();
            this.strName = String.Empty;
        }

        /// <summary>
        /// Last seen date and time
        /// </summary>
		public DateTime LastSeen
		{
			get
			{
				// The stored SYSTEMTIME is interpreted as UTC.
				return this.udtSYSTimeLastSeen.ToDateTime(DateTimeKind.Utc);
			}
		}
        /// <summary>
        /// Last used date and time
        /// </summary>
		public DateTime LastUsed
		{
			get
			{
				return this.udtSystemTimeLastUsed.ToDateTime(DateTimeKind.Utc);
			}
		}
	}
}
