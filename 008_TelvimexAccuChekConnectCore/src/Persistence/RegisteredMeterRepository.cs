/*
 * Stores RegisteredMeter objects as RegisteredMeterDbItem rows through RegisteredMeterConverter.
 * Every write goes through the private SaveRegisteredMeter overload, which upserts a row and
 * returns its id; the public overload also copies that id onto the domain object. Lookups find a
 * meter by MAC address, through the meter reading recorded for a log book entry via
 * IMeterReadingRepository, or by latest RegisterDate. UpdateEmailOptIn rewrites the opt-in flag on
 * every row sharing an email.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
	public class RegisteredMeterRepository : BaseRepository<RegisteredMeterDbItem>, IRegisteredMeterRepository
	{

        private readonly RegisteredMeterConverter _registeredMeterConverter;
        private readonly IMeterReadingRepository _meterReadingRepository;

        public RegisteredMeterRepository(IDatabaseConnectionFactory connectionFactory, RegisteredMeterConverter registeredMeterConverter, IMeterReadingRepository meterReadingRepository) : base(connectionFactory)
        {
            _registeredMeterConverter = registeredMeterConverter;
            _meterReadingRepository = meterReadingRepository;
        }
			
		public int SaveRegisteredMeter(RegisteredMeter registeredMeter) {
			var registeredMeterDbItem = _registeredMeterConverter.ConvertToPersistenceModel ( registeredMeter );

		    int registeredMeterDatabaseId = SaveRegisteredMeter(registeredMeterDbItem);

		    registeredMeter.Id = registeredMeterDatabaseId;

		    return registeredMeterDatabaseId;


		}

	    private int SaveRegisteredMeter(RegisteredMeterDbItem registeredMeterDbItem) {
            return Upsert(registeredMeterDbItem);
		}

        public IEnumerable<RegisteredMeter> GetAllRegisteredMeters() {
			return WithConnection(connection => connection.Table<RegisteredMeterDbItem>().Select ( _registeredMeterConverter.ConvertToDomainModel ).ToList());
		}

        public RegisteredMeter GetRegisteredMeter(MacAddress macAddress) {
            // Compares the stored MacAddress text with macAddress.Value; when nothing matches,
            // FirstOrDefault yields the default value.
            return WithConnection(connection => connection.Table<RegisteredMeterDbItem>()
									   .Where(item => item.MacAddress == macAddress.Value)
                                       .Select(_registeredMeterConverter.ConvertToDomainModel)
                                       .FirstOrDefault());
		}

	    public RegisteredMeter GetRegisteredMeter(LogBookEntry entry)
	    {
	        // Finds the meter reading by the entry's Uuid and passes its MacAddress through Maybe
	        // to the MAC lookup above.
	        return _meterReadingRepository.GetMeterReadingForLogBookEntry(entry.Uuid)
	                                      .Maybe(meter => GetRegisteredMeter(meter.MacAddress));
	    }

	    public RegisteredMeter GetMostRecentRegisteredMeter()
	    {

            // The newest RegisterDate wins; on an empty table meterDbItem is null and is still
            // handed to the converter.
            var meterDbItem = WithConnection(connection => connection.Table<RegisteredMeterDbItem>().OrderByDescending(item => item.RegisterDate).FirstOrDefault());

	        return _registeredMeterConverter.ConvertToDomainModel(meterDbItem);

	    }

	    public void UpdateEmailOptIn(string email, bool optIn)
	    {
	        // Matches the email exactly as stored, then sets OptedIn on each row and upserts the
	        // rows one at a time, each in its own call.
	        var meters = WithConnection(connection => connection.Table<RegisteredMeterDbItem>()
                                                                 .Where(item => item.RegistrationEmail == email)
                                                                 .ToList());

	        foreach (var meter in meters)
	        {
	            meter.OptedIn = optIn;

	            SaveRegisteredMeter(meter);
	        }
	    }
	}
}
