-- The users, extensions and contacts of the server cluster that the sample calls of this folder meet.
-- Alice (extension 101) owns the contact Dana Supplier, whose number 4155551234 she calls; Bob has
-- extension 102. A user is named by the contact card that has the user's id.
INSERT INTO UserExtension (Id, UserId, Extension, IsRemoved) VALUES
    ('00000000-0000-0000-0001-000000000101', '00000000-0000-0000-0000-0000000000a1', '101', false),
    ('00000000-0000-0000-0001-000000000102', '00000000-0000-0000-0000-0000000000b2', '102', false)
ON CONFLICT (Id) DO NOTHING;
INSERT INTO Contact (Id, EntityType, Name, OwnerId) VALUES
    ('00000000-0000-0000-0000-0000000000a1', 0, 'Alice Chen', '00000000-0000-0000-0000-0000000000a1'),
    ('00000000-0000-0000-0000-0000000000b2', 0, 'Bob Li', '00000000-0000-0000-0000-0000000000b2'),
    ('00000000-0000-0000-0002-0000000000d1', 0, 'Dana Supplier', '00000000-0000-0000-0000-0000000000a1')
ON CONFLICT (Id) DO NOTHING;
INSERT INTO PhoneNumber (Id, CountryCode, AreaCode, LocalNumber, Extension) VALUES
    ('00000000-0000-0000-0003-0000000000d1', NULL, NULL, '4155551234', NULL)
ON CONFLICT (Id) DO NOTHING;
INSERT INTO PropertyRelation (Id, PropertyId, EntityType, EntityId) VALUES
    ('00000000-0000-0000-0004-0000000000d1', '00000000-0000-0000-0003-0000000000d1', 0, '00000000-0000-0000-0002-0000000000d1')
ON CONFLICT (Id) DO NOTHING;
