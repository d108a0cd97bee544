CREATE TABLE users (Id INTEGER PRIMARY KEY, Name text, password text, phone text, email text, city text, country text, bookings int);
CREATE TABLE cars (Id INTEGER PRIMARY KEY, make text, model text, year text, power text, price text, image text);
CREATE TABLE bookings (Id INTEGER PRIMARY KEY, userID int, carID int);
CREATE TABLE models (Id INTEGER PRIMARY KEY, makeID int, modelName text);
CREATE TABLE messages (Id INTEGER PRIMARY KEY, userID int, msg text);
CREATE TABLE specialOffers (Id INTEGER PRIMARY KEY, offer text);
INSERT INTO models (makeID, modelName) VALUES (1, 'Corolla'), (1, 'Camry'), (2, 'Civic'), (2, 'Accord'), (3, 'Mehran'), (3, 'Cultus');
