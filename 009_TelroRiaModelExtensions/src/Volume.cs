/*
 * Wraps EC2 volumes: listing, fetching one, creating, deleting, attaching and detaching, plus
 * fixed lists of device names. GetVolumes keeps the last listing in a static cache keyed by
 * account name and region endpoint, and GetVolumesForInstance filters that cached list; other
 * operations call the service directly and leave the cache as it is. The constructor flattens a
 * volume's attachment and tags into plain properties, parsing dates and size as it goes. Service
 * errors are rethrown as TelroRiaException.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

#endregion

namespace TelroRia.ModelExtensions
{
	public class Volume : Ec2ClassWrapperBase
	{
		/// <summary>
		/// Holds the result of the most recent GetVolumes call; null means the next call fetches
		/// again.
		/// </summary>
		private static VolumeCache _cache;

		private class VolumeCache
		{
			internal AmazonAccount Acct
			{ get; set; }

			internal string RegionEndPoint
			{ get; set; }

			internal List<Volume> Volumes
			{ get; set; }
		}

		private Volume(Amazon.EC2.Model.Volume v, AmazonAccount acct)
			:base(acct)
		{
			this.AvailabilityZone = v.AvailabilityZone;
			// DateTime.Parse and int.Parse use the current culture and throw FormatException on
			// bad input, which aborts building this volume.
			this.CreateTime = DateTime.Parse(v.CreateTime);
			this.Size = int.Parse(v.Size);
			this.SnapshotId = v.SnapshotId;
			this.Status = v.Status;
			this.VolumeId = v.VolumeId;
			// Attachment fields are filled only when exactly one attachment is present; with none
			// or several, InstanceId and Device are empty strings and the nullable fields are
			// null.
			if (v.Attachment.Count == 1)
			{
				Amazon.EC2.Model.Attachment a = v.Attachment.Single();
				this.InstanceId = a.InstanceId;
				this.Device = a.Device;
				this.AttachTime = DateTime.Parse(a.AttachTime);
				this.DeleteOnTermination = a.DeleteOnTermination;
			}
			else
			{
				this.InstanceId = string.Empty;
				this.Device = string.Empty;
				this.AttachTime = null;
				this.DeleteOnTermination = null;
			}
			// Tags is never null after construction, an empty list when the volume has none.
			this.Tags = v.Tag.Select(t => new Tag(t, this.AmazonAccount)).ToList();
		}

		public string AvailabilityZone
		{ get; set; }

		public DateTime CreateTime
		{ get; set; }

		public int Size
		{ get; set; }

		public string SnapshotId
		{ get; set; }

		public string Status
		{ get; set; }

		public string VolumeId
		{ get; set; }

		public string InstanceId
		{ get; set; }

		public string Device
		{ get; set; }

		public DateTime? AttachTime
		{ get; set; }

		public bool? DeleteOnTermination
		{ get; set; }

		public List<Tag> Tags
		{ get; private set; }

		public string Purpose
		{
			get
			{
				if (this.Tags != null)
				{
					// Matches the key case-insensitively and returns null, not an empty string,
					// when no purpose tag exists.
					return Tags.Where(t => t.Key.ToLower() == "purpose").Select(t => t.Value).FirstOrDefault();
				}
				else
				{
					return string.Empty;
				}
			}
		}

		private static DescribeVolumesResponse GetResponse(AmazonAccount acct, string regionEndPoint, List<Filter> filters)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DescribeVolumesRequest request = new DescribeVolumesRequest();
				// With null filters the request's Filter is left as it is; both callers here pass
				// null, so every listing is unfiltered.
				if (filters != null)
					request.Filter = filters;
				return cli.DescribeVolumes(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static void ClearCache()
		{
			_cache = null;
		}

		public static string AttachVolumeToInstance(AmazonAccount acct, string regionEndPoint, string VolumeId, string InstanceId, string device)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				AttachVolumeRequest request = new AttachVolumeRequest();
				request.VolumeId = VolumeId;
				request.InstanceId = InstanceId;
				request.Device = device;

				AttachVolumeResponse response = cli.AttachVolume(request);
				// Returns the device the service reports for the new attachment.
				return response.AttachVolumeResult.Attachment.Device;
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static string CreateVolume(AmazonAccount acct, string regionEndPoint, string size, string zone)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				CreateVolumeRequest request = new CreateVolumeRequest();
				request.Size = size;
				request.AvailabilityZone = zone;
				CreateVolumeResponse response = cli.CreateVolume(request);
				return response.CreateVolumeResult.Volume.VolumeId;
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static void DeleteVolume(AmazonAccount acct, string regionEndPoint, string volumeID)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DeleteVolumeRequest request = new DeleteVolumeRequest();
				request.VolumeId = volumeID;
				cli.DeleteVolume(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static Volume GetSingleVolume(AmazonAccount acct, string regionEndPoint, string volId)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DescribeVolumesRequest request = new DescribeVolumesRequest();
				request.VolumeId = new List<string>() { volId };
				DescribeVolumesResponse response = cli.DescribeVolumes(request);
				// Bypasses the cache; returns null when no volume comes back, and SingleOrDefault
				// throws InvalidOperationException if more than one does.
				return response.DescribeVolumesResult.Volume.Select(v => new Volume(v, acct))
					.SingleOrDefault();
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static IEnumerable<string> AllLinuxDevices
		{
			get
			{
				// Yields /dev/sda through /dev/sdp, 16 names, afresh on each enumeration.
				foreach (char c in new char[] { 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p' })
				{
					yield return string.Format("/dev/sd{0}",c);
				}
			}
		}

		public static IEnumerable<string> AllWindowsDevices
		{
			get
			{
				// Yields xvdf through xvdp, 11 names.
				foreach (char c in new char[] { 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p' })
				{
					yield return string.Format("xvd{0}", c);
				}
			}
		}

		public static void DetachVolume(AmazonAccount acct, string regionEndPoint, string VolumeId, string InstanceId, string device)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DetachVolumeRequest request = new DetachVolumeRequest();
				request.VolumeId = VolumeId;
				request.InstanceId = InstanceId;
				request.Device = device;
				cli.DetachVolume(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static XElement GetVolumesXML(AmazonAccount acct, string regionEndPoint)
		{
			return XElement.Parse(GetResponse(acct, regionEndPoint, null).ToXML());
		}

		public static List<Volume> GetVolumes(AmazonAccount acct, string regionEndPoint)
		{
			// A hit needs the same account name and region endpoint, compared case-sensitively;
			// the cached list instance itself is returned, so changes a caller makes to it show in
			// later calls.
			if (_cache != null && _cache.Acct.AccountName.Equals(acct.AccountName) && _cache.RegionEndPoint.Equals(regionEndPoint))
			{
				return _cache.Volumes;
			}
			var items = GetResponse(acct, regionEndPoint, null).DescribeVolumesResult.Volume.Select(v => new Volume(v, acct)).ToList();
			_cache = new VolumeCache() { Acct = acct, RegionEndPoint = regionEndPoint, Volumes = items };
			return items;
		}

		public static IEnumerable<Volume> GetVolumesForInstance(AmazonAccount acct, string regionEndPoint, string InstanceID)
		{
			// Filters lazily over the cached list; since unattached volumes carry an empty
			// InstanceId, passing an empty string returns them.
			return GetVolumes(acct, regionEndPoint).Where(v => v.InstanceId == InstanceID);
		}
	}
}
